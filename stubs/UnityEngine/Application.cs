/*
 * Stand-in for Unity's Application, SystemInfo, Debug, Time, Screen and Input: an Android player
 * whose save folder comes from GAME_SAVE_DIR, whose system language comes from LANG, whose device
 * id is this machine's name, whose log goes to the player's output, on simulated time, with the
 * mouse and back key the player feeds in.
 */
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage
    {
        Chinese = 6, Czech = 7, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        /// <summary>
        /// Always answers Android in this stub, unlike Unity, which reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Fixed at local-network reachability here, unlike Unity, which reports the device's real
        /// network state, so no code path for being offline is ever taken.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".puzzlegame");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        /// <summary>
        /// Same folder as persistentDataPath in this stub, unlike Unity, where dataPath is the
        /// game's own data folder.
        /// </summary>
        public static string dataPath { get { return persistentDataPath; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0];
                switch (lang.Split('_')[0])
                {
                    case "en": return SystemLanguage.English;
                    case "ko": return SystemLanguage.Korean;
                    case "de": return SystemLanguage.German;
                    case "fr": return SystemLanguage.French;
                    case "zh": return lang == "zh_TW" || lang == "zh_HK" ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "pt": return SystemLanguage.Portuguese;
                    case "es": return SystemLanguage.Spanish;
                    case "ru": return SystemLanguage.Russian;
                    case "ja": return SystemLanguage.Japanese;
                    case "it": return SystemLanguage.Italian;
                    case "cs": return SystemLanguage.Czech;
                    case "id": return SystemLanguage.Indonesian;
                    case "vi": return SystemLanguage.Vietnamese;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only prints the address here, unlike Unity, which opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) { Player.Print("[OpenURL] " + url); }
        public static void Quit()
        {
            Player.Print("[Quit]");
            Player.Quit();
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here, unlike Unity, which gives true in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Player.Print(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Player.Print("[Warning] " + message); }
        public static void LogError(object message) { Player.Print("[Error] " + message); }
        public static void LogException(Exception e) { Player.Print("[Exception] " + e); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed 0.02 seconds a frame, unlike Unity, whose frame time varies.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        // Whether simulated time has come to the given time, allowing for the float's rounding.
        internal static bool Reached(float at) { return time >= at - 1e-4f; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 portrait screen here, unlike Unity, which reports the real display.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 320; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static bool s_Down, s_Held, s_Up;
        internal static bool s_EscapeUp;
        static Vector3 s_Position;

        public static Vector3 mousePosition { get { return s_Position; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        /// <summary>
        /// Only the Escape key is known to this stub, and any other key gives false.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && s_EscapeUp; }

        internal static void Mouse(float x, float y, bool down, bool held, bool up)
        {
            s_Position = new Vector3(x, y, 0);
            s_Down = down; s_Held = held; s_Up = up;
        }
        internal static void EndFrame() { s_Down = s_Up = s_EscapeUp = false; }
        internal static void Clear() { EndFrame(); s_Held = false; s_Position = Vector3.zero; }
    }
}
