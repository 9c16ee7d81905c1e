/*
 * Stand-in for Unity's player loop: the scene registry (static Build methods marked with
 * [SceneBuilder]), the live objects, Awake/OnEnable/Start/FixedUpdate/Update and the
 * coroutines, deferred Destroy, scene loads (single, additive, async), simulated time (0.02 s a
 * frame), application pause and quit, and the input a player feeds in. It is what the console
 * player (host/) and the tests drive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Marks a static class whose static Build() creates the objects of the named scene.
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SceneBuilder : Attribute
    {
        public readonly string SceneName;
        public readonly int BuildIndex;
        public SceneBuilder(string sceneName, int buildIndex) { SceneName = sceneName; BuildIndex = buildIndex; }
    }

    public static class Player
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static bool s_Building;
        internal static string ActiveSceneName;
        static string s_LoadingScene;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly SortedList<int, string> s_SceneOrder = new SortedList<int, string>();
        static readonly Dictionary<string, MethodInfo> s_Builders = new Dictionary<string, MethodInfo>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // Where every log line goes; the console player prints them, a test may collect them.
        public static Action<string> Output = Console.WriteLine;
        public static bool QuitRequested { get; internal set; }
        public static int FrameCount { get; private set; }

        internal static void Print(string line) { Output?.Invoke(line); }

        // Registers the scene builders of the game assembly and loads the first scene (build index 0).
        public static void Boot(Assembly game)
        {
            foreach (Type t in game.GetTypes())
            {
                SceneBuilder a = t.GetCustomAttribute<SceneBuilder>();
                if (a == null) continue;
                s_Builders[a.SceneName] = t.GetMethod("Build", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                s_SceneOrder[a.BuildIndex] = a.SceneName;
            }
            LoadNow(s_SceneOrder.Values[0], LoadSceneMode.Single);
        }

        // Destroys every object and forgets all state, so that a new Boot starts as a fresh launch.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear(); s_PendingStart.Clear(); s_PendingDestroy.Clear(); s_Coroutines.Clear(); s_PendingLoads.Clear();
            Time.time = 0;
            FrameCount = 0;
            QuitRequested = false;
            ActiveSceneName = null;
            Random.InitState(0);
            Input.Clear();
        }

        public static IEnumerable<GameObject> AllObjects() { return s_Objects.ToArray(); }

        internal static void Register(GameObject go)
        {
            go.m_Scene = s_LoadingScene ?? ActiveSceneName;
            s_Objects.Add(go);
        }

        // ---- one frame ----
        public static void Frame()
        {
            FrameCount++;
            // Time advances by exactly 0.02 s each frame, whatever the real clock does, unlike
            // Unity, whose time follows the wall clock.
            Time.time = (float)(FrameCount * 0.02);
            foreach (Behaviour b in s_PendingStart.ToArray())
            {
                if (b.m_Destroyed) { s_PendingStart.Remove(b); continue; }
                if (!b.m_Enabled || !b.gameObject.activeInHierarchy) continue;
                s_PendingStart.Remove(b);
                b.m_Started = true;
                object r = Call(b, "Start", null);
                if (r is IEnumerator e) StartCoroutine((MonoBehaviour)b, e);
            }
            ForEachRunning("FixedUpdate");
            // LateUpdate is never called here, while Unity calls it after Update every frame.
            // FixedUpdate runs exactly once per frame because the frame step equals Unity's
            // default 0.02 s fixed step; in Unity it can run zero or several times in one frame.
            ForEachRunning("Update");
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && c.m_LastStep != FrameCount && c.Ready()) Step(c);
            foreach (Behaviour b in Running()) b.EngineUpdate();
            while (s_PendingDestroy.Count > 0)
            {
                Object o = s_PendingDestroy[0];
                s_PendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            // An async load completes in one step at the end of the first frame in which its
            // activation is allowed. Unity spreads loading over frames, so isDone turns true only
            // some frames later.
            foreach (var load in s_PendingLoads.ToArray())
            {
                if (!load.Value.allowSceneActivation) continue;
                s_PendingLoads.Remove(load);
                LoadNow(load.Key, load.Value.m_Mode);
                load.Value.isDone = true;
            }
            Input.EndFrame();
        }

        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        public static void Wait(float seconds) { Frames((int)Math.Round(seconds / Time.deltaTime)); }

        static List<Behaviour> Running()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in s_Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is Behaviour b && b.m_Enabled && b.m_Started && !b.m_Destroyed) list.Add(b);
            return list;
        }
        static void ForEachRunning(string method)
        {
            foreach (Behaviour b in Running())
                if (b.m_Enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Call(b, method, null);
        }

        // ---- lifecycle ----
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray()) Activate(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.gameObject);
        }
        internal static void Activate(Component c)
        {
            if (!(c is Behaviour b) || b.m_Destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.m_Awoken) { b.m_Awoken = true; Call(b, "Awake", null); }
            if (b.m_Enabled && !b.m_OnEnabled && !b.m_Destroyed && b.gameObject.activeInHierarchy)
            {
                b.m_OnEnabled = true;
                Call(b, "OnEnable", null);
                if (!b.m_Started && !s_PendingStart.Contains(b)) s_PendingStart.Add(b);
            }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b) { Disable(b); StopCoroutines(b); }
            foreach (Transform child in go.transform.m_Children.ToArray()) Deactivate(child.gameObject);
        }
        internal static void Disable(Behaviour b)
        {
            if (!b.m_OnEnabled) return;
            b.m_OnEnabled = false;
            Call(b, "OnDisable", null);
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !s_PendingDestroy.Contains(o)) s_PendingDestroy.Add(o);
        }
        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.m_Children.Remove(go.transform);
                go.transform.m_Destroyed = true;
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b)
                {
                    Disable(b);
                    StopCoroutines(b);
                    if (b.m_Awoken) Call(b, "OnDestroy", null);
                }
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        // ---- scenes ----
        internal static void QueueLoad(string name, AsyncOperation op) { s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op)); }

        static void LoadNow(string name, LoadSceneMode mode)
        {
            if (!s_Builders.TryGetValue(name, out MethodInfo build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (go.transform.parent == null && go.m_Scene != DontDestroyScene) DestroyNow(go);
                ActiveSceneName = name;
            }
            s_Building = true;
            s_LoadingScene = name;
            try { build.Invoke(null, null); }
            finally { s_Building = false; s_LoadingScene = null; }
            foreach (GameObject go in s_Objects.ToArray())
                if (go.m_Scene == name && go.transform.parent == null) Activate(go);
            Print("[Scene] " + name + " loaded");
        }

        // ---- application ----
        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        internal static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            QuitRequested = true;
        }
        static void Broadcast(string method, object arg)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is MonoBehaviour m && !m.m_Destroyed) Call(m, method, arg);
        }

        // ---- input ----
        public static void MouseDown(float x, float y) { Input.Mouse(x, y, true, true, false); Frame(); }
        public static void MouseMove(float x, float y) { Input.Mouse(x, y, false, true, false); Frame(); }
        public static void MouseUp(float x, float y) { Input.Mouse(x, y, false, false, true); Frame(); }
        public static void Back() { Input.s_EscapeUp = true; Frame(); }

        // ---- messages ----
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour m && !m.m_Destroyed && Find(m.GetType(), name) != null)
                {
                    found = true;
                    Call(m, name, value);
                }
            return found;
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            s_Methods[key] = m;
            return m;
        }

        // Calls a script's method by name, as the engine does: an exception is logged and the frame goes on.
        internal static object Call(Component target, string name, object arg)
        {
            if (!(target is MonoBehaviour)) return null;
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }
        internal static void StopCoroutine(Coroutine c)
        {
            if (c == null) return;
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }
        internal static void StopCoroutines(Behaviour owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner) StopCoroutine(c);
        }
        static void Step(Coroutine c)
        {
            c.m_LastStep = FrameCount;
            while (true)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); StopCoroutine(c); return; }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) { StopCoroutine(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                if (y is WaitForSeconds w) c.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
