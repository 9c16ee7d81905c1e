/*
 * Stand-in for UnityEngine.Networking.UnityWebRequest: a GET of http(s)://HOST/PATH reads the file
 * GAME_DATA_SERVER/HOST/PATH of the data server stand-in (code 200, or 404 when it is missing).
 * With GAME_DATA_SERVER unset every request fails as with no network (isError). A request finishes
 * one second of simulated time after Send, as one over a network would. Nothing goes to the network.
 */
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public bool isDone { get; internal set; }
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequest
    {
        const float k_Latency = 1f;
        readonly string m_Url;
        readonly DownloadHandler m_DownloadHandler = new DownloadHandler();
        float m_DoneAt = float.MaxValue;
        bool m_Finished, m_IsError;
        long m_ResponseCode;
        public DownloadHandler downloadHandler { get { Poll(); return m_DownloadHandler; } }
        public bool isError { get { Poll(); return m_IsError; } }
        public long responseCode { get { Poll(); return m_ResponseCode; } }
        public ulong downloadedBytes { get { Poll(); return (ulong)(m_DownloadHandler.data?.Length ?? 0); } }

        UnityWebRequest(string url) { m_Url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public AsyncOperation Send()
        {
            m_DoneAt = Time.time + k_Latency;
            return new RequestOperation(this);
        }

        // Finishes the request once its time has come; true when it is finished.
        internal bool Poll()
        {
            if (m_Finished || !Time.Reached(m_DoneAt)) return m_Finished;
            m_Finished = true;
            string server = Environment.GetEnvironmentVariable("GAME_DATA_SERVER");
            if (string.IsNullOrEmpty(server) || !Directory.Exists(server))
                m_IsError = true;
            else
            {
                var uri = new Uri(m_Url);
                string file = Path.Combine(server, uri.Host, uri.AbsolutePath.TrimStart('/'));
                m_ResponseCode = File.Exists(file) ? 200 : 404;
                m_DownloadHandler.data = m_ResponseCode == 200 ? File.ReadAllBytes(file) : new byte[0];
                m_DownloadHandler.isDone = true;
            }
            return true;
        }

        sealed class RequestOperation : AsyncOperation
        {
            readonly UnityWebRequest m_Request;
            internal RequestOperation(UnityWebRequest request) { m_Request = request; }
            public override bool isDone { get { return m_Request.Poll(); } }
        }
    }
}
