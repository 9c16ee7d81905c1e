using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the player, as a person would, with its own save folder and log.
static class Game
{
    public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public static readonly string DataServer = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/dataserver"));
    public static readonly List<string> Log = new List<string>();

    [ModuleInitializer]
    internal static void Init() { Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir); }

    // A new install (fresh = true) or the next launch of the same one.
    public static GamePlayer Launch(bool fresh = true, string lang = "en_US.UTF-8", bool server = false)
    {
        if (fresh && Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        Environment.SetEnvironmentVariable("LANG", lang);
        Environment.SetEnvironmentVariable("GAME_DATA_SERVER", server ? DataServer : null);
        Log.Clear();
        NewProcess();
        return new GamePlayer(Log.Add);
    }

    // A launch is a new process: the ad SDK's rewarded-video singleton starts anew (each launch's
    // AdsManager subscribes to it) and the player is signed out.
    static void NewProcess()
    {
        typeof(GoogleMobileAds.Api.RewardBasedVideoAd).GetField("m_Instance", BindingFlags.Static | BindingFlags.NonPublic)
            .SetValue(null, Activator.CreateInstance(typeof(GoogleMobileAds.Api.RewardBasedVideoAd), true));
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
    }

    // Runs the commands, one a line.
    public static void Play(this GamePlayer p_Player, string p_Commands)
    {
        foreach (string l_Line in p_Commands.Split('\n')) p_Player.Execute(l_Line);
    }

    // What `show NAME` prints.
    public static string Show(this GamePlayer p_Player, string p_Name = null)
    {
        int l_From = Log.Count;
        p_Player.Execute(p_Name == null ? "show" : "show " + p_Name);
        return string.Join("\n", Log.GetRange(l_From, Log.Count - l_From));
    }

    public static bool Logged(string p_Text) { return Log.Exists(l => l.Contains(p_Text)); }

    // The user the game keeps.
    public static UserInfo User { get { return UserInfoManager.GetInstance().GetUserInfo(); } }
}
