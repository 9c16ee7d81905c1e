// Stand-in for the Google Play Games plugin's PlayGamesPlatform (GooglePlayGames), the social
// platform that Activate puts behind UnityEngine.Social. No network: the local player signs in
// at once, reported achievement progress and leaderboard scores are kept in memory, and the
// achievements and leaderboard screens print what is kept.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	//-------------------------------------------------------
	public class PlayGamesPlatform : ISocialPlatform
	{
		//-------------------------------------------------------
		private static PlayGamesPlatform m_Instance = null;

		private PlayGamesLocalUser m_LocalUser;
		private List<PlayGamesAchievement> m_Achievements = new List<PlayGamesAchievement>();
		// Best score reported to each leaderboard.
		private Dictionary<string, long> m_Scores = new Dictionary<string, long>();
		//-------------------------------------------------------
		private PlayGamesPlatform()
		{
			m_LocalUser = new PlayGamesLocalUser();
		}
		//-------------------------------------------------------
		public static bool DebugLogEnabled { get; set; }
		//-------------------------------------------------------
		public static PlayGamesPlatform Instance
		{
			get
			{
				if (m_Instance == null)
					m_Instance = new PlayGamesPlatform();
				return m_Instance;
			}
		}
		//-------------------------------------------------------
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
		//-------------------------------------------------------
		public ILocalUser localUser
		{
			get { return m_LocalUser; }
		}
		//-------------------------------------------------------
		public void SignOut()
		{
			m_LocalUser.m_Authenticated = false;
		}
		//-------------------------------------------------------
		// 0 reveals an achievement, 100 unlocks it; progress never goes back.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			// This stub keeps the progress in memory and calls back at once with true. The real
			// platform sends the report to Google Play Games, calls back later and can report
			// failure.
			PlayGamesAchievement l_Achievement = m_Achievements.Find(a => a.id == achievementID);
			if (l_Achievement == null)
			{
				l_Achievement = new PlayGamesAchievement(achievementID);
				m_Achievements.Add(l_Achievement);
			}

			// Progress is kept at its highest reported value, so a lower report, such as 0 after
			// 100, changes nothing.
			l_Achievement.m_PercentCompleted = Math.Max(l_Achievement.m_PercentCompleted, progress);
			l_Achievement.m_LastReportedDate = DateTime.Now;
			callback(true);
		}
		//-------------------------------------------------------
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			// A higher score always wins here, whatever sort order the leaderboard has. The real
			// platform sends every score and ranks it by the order set for that leaderboard.
			long l_Best;
			if (!m_Scores.TryGetValue(board, out l_Best) || score > l_Best)
				m_Scores[board] = score;
			callback(true);
		}
		//-------------------------------------------------------
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(m_Achievements.ToArray());
		}
		//-------------------------------------------------------
		public void ShowAchievementsUI()
		{
			// The real platform opens its achievements screen. This stub only logs each kept
			// achievement and its percentage.
			List<string> l_Lines = m_Achievements.ConvertAll(a => a.id + " " + a.percentCompleted + "%");
			Debug.Log("[PlayGames] Achievements: " + string.Join(", ", l_Lines));
		}
		//-------------------------------------------------------
		public void ShowLeaderboardUI()
		{
			List<string> l_Lines = new List<string>();
			foreach (KeyValuePair<string, long> l_Score in m_Scores)
				l_Lines.Add(l_Score.Key + " " + l_Score.Value);
			Debug.Log("[PlayGames] Leaderboards: " + string.Join(", ", l_Lines));
		}
		//-------------------------------------------------------
		// The local player signs in at once.
		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			// The user argument is ignored and sign-in never fails. The real platform runs the
			// Google sign-in flow and can call back with false.
			m_LocalUser.m_Authenticated = true;
			callback(true);
		}
	}

	//-------------------------------------------------------
	public class PlayGamesLocalUser : ILocalUser
	{
		internal bool m_Authenticated = false;
		//-------------------------------------------------------
		internal PlayGamesLocalUser() {}
		//-------------------------------------------------------
		public bool authenticated
		{
			get { return m_Authenticated; }
		}
		//-------------------------------------------------------
		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Instance.Authenticate(this, callback);
		}
	}

	//-------------------------------------------------------
	public class PlayGamesAchievement : IAchievement
	{
		private string m_Id;
		internal double m_PercentCompleted = 0;
		internal DateTime m_LastReportedDate;
		//-------------------------------------------------------
		internal PlayGamesAchievement(string id)
		{
			m_Id = id;
		}
		//-------------------------------------------------------
		public string id
		{
			get { return m_Id; }
		}
		//-------------------------------------------------------
		public double percentCompleted
		{
			get { return m_PercentCompleted; }
		}
		//-------------------------------------------------------
		public bool completed
		{
			get { return m_PercentCompleted >= 100; }
		}
		//-------------------------------------------------------
		// An achievement is revealed once any progress, even 0, is reported.
		public bool hidden
		{
			// This stub always returns false. The real platform reports true for an achievement
			// that is still hidden.
			get { return false; }
		}
		//-------------------------------------------------------
		public DateTime lastReportedDate
		{
			get { return m_LastReportedDate; }
		}
	}
}
