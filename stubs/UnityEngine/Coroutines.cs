/*
 * Stand-in for Unity's yield instructions: Coroutine, WaitForSeconds (simulated time) and
 * AsyncOperation (a scene load or a web request), which the player loop waits on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal MonoBehaviour m_Owner;
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_LastStep;
        internal bool m_Done;

        internal bool Ready()
        {
            if (m_Wait is WaitForSeconds) return Time.Reached(m_ResumeAt);
            if (m_Wait is AsyncOperation op) return op.isDone;
            if (m_Wait is Coroutine c) return c.m_Done;
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>
    /// Has no progress or priority, unlike Unity's AsyncOperation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal LoadSceneMode m_Mode;
        public virtual bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    // Stand-in for Unity's SceneManager: loads happen at the end of the frame, as in Unity's player.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Player.QueueLoad(sceneName, new AsyncOperation { m_Mode = mode });
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { m_Mode = mode };
            Player.QueueLoad(sceneName, op);
            return op;
        }
    }
}
