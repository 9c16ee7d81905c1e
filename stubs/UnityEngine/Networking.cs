/*
 * Stand-in for UnityEngine.Networking.UnityWebRequest: a GET of http(s)://HOST/PATH reads the file
 * GAME_DATA_SERVER/HOST/PATH of the data server stand-in (code 200, or 404 when it is missing).
 * With GAME_DATA_SERVER unset every request fails as with no network (isError). Nothing goes to
 * the network.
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
        readonly string m_Url;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isError { get; private set; }
        public long responseCode { get; private set; }
        public ulong downloadedBytes { get; private set; }

        UnityWebRequest(string url) { m_Url = url; }
        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public AsyncOperation Send()
        {
            string server = Environment.GetEnvironmentVariable("GAME_DATA_SERVER");
            if (string.IsNullOrEmpty(server) || !Directory.Exists(server))
                isError = true;
            else
            {
                var uri = new Uri(m_Url);
                string file = Path.Combine(server, uri.Host, uri.AbsolutePath.TrimStart('/'));
                responseCode = File.Exists(file) ? 200 : 404;
                downloadHandler.data = responseCode == 200 ? File.ReadAllBytes(file) : new byte[0];
                downloadedBytes = (ulong)downloadHandler.data.Length;
                downloadHandler.isDone = true;
            }
            return new AsyncOperation { isDone = true };
        }
    }
}
