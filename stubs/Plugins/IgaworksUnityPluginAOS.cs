// Stand-in for the IGAWorks (Adbrix) Android Unity plugin, IgaworksUnityAOS.IgaworksUnityPluginAOS:
// Common (user id, sessions), Adbrix (purchase, first-time, retention and cohort events) and
// LiveOps (local client push notifications). No network and no notifications: each call is
// recorded and printed.
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS
{
	public static class IgaworksUnityPluginAOS
	{
		// Every call, in order, as "Part.name(arguments)".
		public static readonly List<string> Calls = new List<string>();

		/// <summary>
		/// This stub only records and logs each call. The real plugin passes them to the Android
		/// SDK, which sends events to IGAWorks.
		/// </summary>
		private static void Record(string name, params object[] args)
		{
			string l_Call = name + "(" + string.Join(", ", args) + ")";
			Calls.Add(l_Call);
			Debug.Log("[Adbrix] " + l_Call);
		}

		public static void InitPlugin()
		{
			Record("InitPlugin");
		}

		public enum CohortVariable
		{
		}

		// Android's notification priority and lock-screen visibility values.
		public static class AndroidNotificationPriority
		{
			public const int PRIORITY_HIGH = 1;
		}

		public static class AndroidNotificationVisibility
		{
			public const int VISIBILITY_PUBLIC = 1;
		}

		public static class Common
		{
			public static void setUserId(string userId)
			{
				Record("Common.setUserId", userId);
			}

			public static void startSession()
			{
				Record("Common.startSession");
			}

			public static void endSession()
			{
				Record("Common.endSession");
			}
		}

		public static class Adbrix
		{
			public static void purchase(string orderID, string productID, string productName, double price, int quantity, string currency, string category)
			{
				Record("Adbrix.purchase", orderID, productID, productName, price, quantity, currency, category);
			}

			public static void purchase(string productID, double price, string currency, string paymentMethod)
			{
				Record("Adbrix.purchase", productID, price, currency, paymentMethod);
			}

			public static void firstTimeExperience(string name)
			{
				Record("Adbrix.firstTimeExperience", name);
			}

			public static void firstTimeExperience(string name, string param)
			{
				Record("Adbrix.firstTimeExperience", name, param);
			}

			public static void retention(string name)
			{
				Record("Adbrix.retention", name);
			}

			public static void retention(string name, string param)
			{
				Record("Adbrix.retention", name, param);
			}

			public static void setCustomCohort(CohortVariable cohortVariable, string cohort)
			{
				Record("Adbrix.setCustomCohort", cohortVariable, cohort);
			}
		}

		public static class LiveOps
		{
			public static void initialize()
			{
				Record("LiveOps.initialize");
			}

			public static void resume()
			{
				Record("LiveOps.resume");
			}

			public static void setNotificationOption(int priority, int visibility)
			{
				Record("LiveOps.setNotificationOption", priority, visibility);
			}

			public static void setNotificationIconStyle(string smallIcon, string largeIcon, string iconBackgroundArgb)
			{
				Record("LiveOps.setNotificationIconStyle", smallIcon, largeIcon, iconBackgroundArgb);
			}

			/// <summary>
			/// No notification is scheduled here. The real plugin schedules a local notification on
			/// the device.
			/// </summary>
			public static void setNormalClientPushEvent(long second, string contentText, int eventId, bool alwaysIsShown)
			{
				Record("LiveOps.setNormalClientPushEvent", second, contentText, eventId, alwaysIsShown);
			}

			public static void setBigTextClientPushEvent(long second, string contentText, string bigContentTitle, string bigText, string summaryText, int eventId, bool alwaysIsShown)
			{
				Record("LiveOps.setBigTextClientPushEvent", second, contentText, bigContentTitle, bigText, summaryText, eventId, alwaysIsShown);
			}

			/// <summary>
			/// Nothing is cancelled here, because nothing was scheduled.
			/// </summary>
			public static void cancelClientPushEvent(int eventId)
			{
				Record("LiveOps.cancelClientPushEvent", eventId);
			}
		}
	}
}
