/*
 * Wraps Google Play Games sign-in, achievements and leaderboards behind Unity's Social API,
 * holding back work requested while signed out. Achievement reveals and unlocks and leaderboard
 * scores made while unauthenticated go into lists, and a request to show a UI starts Login and
 * remembers which UI was asked for. After a successful sign-in the achievements are loaded, and
 * that load's callback replays the queued reports and then opens the remembered UI. The static
 * LoginResult event tells listeners about each sign-in, failure and sign-out.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
//-------------------------------------------------------
public class SocialClient : Singleton<SocialClient>
{
    //-------------------------------------------------------
	public static event Action<bool> LoginResult = delegate (bool a) { };
	/// <summary>
	/// Being static, Play Games activation runs once per process even if a new instance calls Init.
	/// </summary>
	private static bool m_Init = false;

	/// <summary>
	/// The bool picks the replay action: true unlocks the achievement, false only reveals it.
	/// </summary>
	private List<KeyValuePair<string, bool>> m_tempAchievemts = new List<KeyValuePair<string, bool>>();
	private List<KeyValuePair<string, long>> m_tempScore = new List<KeyValuePair<string, long>>();
    /// <summary>
    /// Holds the UI to open after sign-in, and any value other than the two UI names means none.
    /// </summary>
    private string m_tempOpeningUI = "none";
    //-------------------------------------------------------
    public SocialClient() {}
    //-------------------------------------------------------
    public bool IsLogin
    {
        get { return Social.localUser.authenticated; }
    }
    //-------------------------------------------------------
    public override void Init()
    {
        if(!m_Init)
        { 
		    PlayGamesPlatform.DebugLogEnabled = true;
		    PlayGamesPlatform.Activate();

            m_Init = true;
        }

        Debug.Log("[TWLog] SocialClient::init");
    }
    //-------------------------------------------------------
    private void Start() {}
    private void Update() {}
    //-------------------------------------------------------
    public void Login()
    {
        Debug.Log("[TWLog] SocialClient::Login");
        // When already signed in nothing happens, and LoginResult is not raised.
        if (!IsLogin)
        {
            Social.localUser.Authenticate((bool success) => AuthenticationResult(success));
        }
    }
    //-------------------------------------------------------
    public void Logout()
    {
        if (IsLogin)
        {
            Debug.Log("[TWLog] SocialClient::Logout");

            ((PlayGamesPlatform)Social.Active).SignOut();
			// Raised only when a signed-in user signs out.
			LoginResult(false);
        }
    }
    //-------------------------------------------------------
    public void RevealAchievement(string achievementID)
    {
        if (IsLogin)
        {
            // Progress of 0.0 reveals a hidden achievement without unlocking it.
            Social.ReportProgress(achievementID, 0.0, (bool result) => 
            {
                if (result)
                    Debug.Log("[TWLog] Successfully reveal achievement progress");
                else
                    Debug.Log("[TWLog] Failed to reveal achievement");
            });
        }
        else
        {
            m_tempAchievemts.Add(new KeyValuePair<string, bool>(achievementID, false));
        }
    }
    //-------------------------------------------------------
    public void ReportAchievement(string achievementID)
    {
        if (IsLogin)
        {
            // Progress of 100.0 unlocks the achievement.
            Social.ReportProgress(achievementID, 100.0, (bool result) => 
            {
                if (result)
                    Debug.Log("[TWLog] Successfully reported achievement progress " + achievementID);
                else
                    Debug.Log("[TWLog] Failed to report achievement " + achievementID);
            });
        }
        else
        {
            m_tempAchievemts.Add(new KeyValuePair<string, bool>(achievementID, true));
        }
    }
    //-------------------------------------------------------
    public void ReportScore(string readerboardID, long score)
    {
        if (IsLogin)
        {
            // Social.ReportScore takes the score before the leaderboard id.
            Social.ReportScore(score, readerboardID, (bool result) => 
            {
                if (result)
                    Debug.Log("[TWLog] Successfully reported leaderboard");
                else
                    Debug.Log("[TWLog] Failed to report readerboard");
            });
        }
        else
        {
            m_tempScore.Add(new KeyValuePair<string, long>(readerboardID, score));
        }
    }
    //-------------------------------------------------------
    public void ShowAchievementsUI()
    {
        if (IsLogin)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // This name is matched in LoadedAchievementsResult, and the UI opens only after
            // sign-in and the achievement load finish.
            m_tempOpeningUI = "ShowAchievementsUI";
            Login();
        }
    }
    //-------------------------------------------------------
    public void ShowLeaderBoardUI()
    {
        if (IsLogin)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // Uses the exact name that LoadedAchievementsResult checks for the leaderboard UI.
            m_tempOpeningUI = "ShowReaderBoardUI";
            Login();
        }
    }
    //-------------------------------------------------------
    private void AuthenticationResult(bool success)
    {
        if (success)
        {
            // Queued work is replayed in this load's callback, so LoginResult(true) is raised
            // before any queued item is sent.
            Social.LoadAchievements(result => LoadedAchievementsResult(result));
            Debug.Log("[TWLog] Authenticated, checking achievements");

			LoginResult(true);
        }
        else
        {
            Debug.Log("[TWLog] Failed to authenticate");
			LoginResult(false);
        }
    }

    //-------------------------------------------------------
    private void LoadedAchievementsResult(IAchievement[] achievements)
    {
        if (achievements.Length == 0)
        {
            Debug.Log("[TWLog] Error: no achievements found");
        }
        else
        {
            Debug.Log("[TWLog] Got " + achievements.Length + " achievements");

            foreach (IAchievement achievement in achievements)
            { 
                Debug.Log("[TWLog] Achievement " + achievement.id);
                Debug.Log("[TWLog]   Achievement Data : " 
                        + achievement.percentCompleted + ", "
                        + achievement.hidden + ", "
                        + achievement.completed + ", "
                        + achievement.lastReportedDate);
            }
        }

        if (achievements.Length > 0)
        {
            // The comparison result and both lengths are only logged, and nothing else depends on
            // them.
            int result = string.Compare("CgkIsrexzv0DEAIQAQ", achievements[0].id);
            Debug.Log(" [TWLog] string compare result : " + result + ", " + "CgkIsrexzv0DEAIQAQ".Length + ", " + achievements[0].id.Length);
        }

        if (m_tempAchievemts.Count > 0)
        {
            // The user is signed in at this point, so each call reports at once instead of
            // queueing the item again.
            foreach (var item in m_tempAchievemts)
            {
                if (item.Value)
                {
                    ReportAchievement(item.Key);
                }
                else
                {
                    RevealAchievement(item.Key);
                }
            }

            // Clearing only after the loop keeps the list unchanged while it is being enumerated.
            m_tempAchievemts.Clear();
        }

        if(m_tempScore.Count > 0)
        { 
            foreach (var item in m_tempScore)
                ReportScore(item.Key, item.Value);

            m_tempScore.Clear();
        }

        // The comparison ignores case, so the reset value and the initial "none" match neither
        // name.
        if (m_tempOpeningUI.Equals("ShowAchievementsUI", StringComparison.InvariantCultureIgnoreCase))
        {
            ShowAchievementsUI();
        }
        else if (m_tempOpeningUI.Equals("ShowReaderBoardUI", StringComparison.InvariantCultureIgnoreCase))
        {
            ShowLeaderBoardUI();
        }
        // The reset makes the remembered UI open only once per sign-in.
        m_tempOpeningUI = "None";
    }
}
