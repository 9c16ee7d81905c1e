// Stand-in for the Firebase Unity SDK: Firebase (FirebaseApp, DependencyStatus),
// Firebase.Analytics (FirebaseAnalytics, Parameter) and Firebase.Messaging (FirebaseMessaging
// and its event args).
// No network: the stand-in has all it depends on, analytics records each call and prints it,
// and messaging records each handler it is given; no token or message ever arrives.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
		UnavailableOther
	}

	public class FirebaseApp
	{
		/// <summary>
		/// Always Available in this stub. The real SDK checks the device, for example Google Play
		/// services on Android, and can report other statuses.
		/// </summary>
		public static DependencyStatus CheckDependencies()
		{
			return DependencyStatus.Available;
		}

		/// <summary>
		/// Completes at once with Available. The real call may try to update or enable Google Play
		/// services first.
		/// </summary>
		public static Task<DependencyStatus> FixDependenciesAsync()
		{
			return Task.FromResult(CheckDependencies());
		}
	}
}

namespace Firebase.Analytics
{
	public class Parameter
	{
		private string m_Name;
		private object m_Value;

		public Parameter(string parameterName, long parameterValue)
		{
			m_Name = parameterName;
			m_Value = parameterValue;
		}

		public Parameter(string parameterName, double parameterValue)
		{
			m_Name = parameterName;
			m_Value = parameterValue;
		}

		public Parameter(string parameterName, string parameterValue)
		{
			m_Name = parameterName;
			m_Value = parameterValue;
		}

		public override string ToString()
		{
			return m_Name + "=" + m_Value;
		}
	}

	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";
		public const string EventPostScore = "post_score";
		public const string EventJoinGroup = "join_group";
		public const string EventLevelUp = "level_up";
		public const string ParameterScore = "score";
		public const string ParameterGroupId = "group_id";
		public const string ParameterLevel = "level";
		public const string ParameterCharacter = "character";
		public const string UserPropertySignUpMethod = "sign_up_method";

		// Every call, in order, as "Name(arguments)".
		public static readonly List<string> Calls = new List<string>();

		/// <summary>
		/// This stub only records and logs each call, so Calls is an addition of the stub. The real
		/// FirebaseAnalytics sends the data to Firebase and has no such list.
		/// </summary>
		private static void Record(string name, params object[] args)
		{
			string l_Call = name + "(" + string.Join(", ", args) + ")";
			Calls.Add(l_Call);
			Debug.Log("[FirebaseAnalytics] " + l_Call);
		}

		public static void SetAnalyticsCollectionEnabled(bool enabled)
		{
			Record("SetAnalyticsCollectionEnabled", enabled);
		}

		public static void SetUserProperty(string name, string property)
		{
			Record("SetUserProperty", name, property);
		}

		public static void SetUserId(string userId)
		{
			Record("SetUserId", userId);
		}

		public static void LogEvent(string name)
		{
			Record("LogEvent", name);
		}

		public static void LogEvent(string name, string parameterName, double parameterValue)
		{
			Record("LogEvent", name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, int parameterValue)
		{
			Record("LogEvent", name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			Record("LogEvent", name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			Record("LogEvent", name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Record("LogEvent", name, string.Join<Parameter>(", ", parameters));
		}
	}
}

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public FirebaseMessage(string from)
		{
			From = from;
		}

		public string From { get; private set; }
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public TokenReceivedEventArgs(string token)
		{
			Token = token;
		}

		public string Token { get; private set; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public MessageReceivedEventArgs(FirebaseMessage message)
		{
			Message = message;
		}

		public FirebaseMessage Message { get; private set; }
	}

	public static class FirebaseMessaging
	{
		// Every call, in order, as "Name(arguments)".
		public static readonly List<string> Calls = new List<string>();

		private static EventHandler<TokenReceivedEventArgs> m_TokenReceived;
		private static EventHandler<MessageReceivedEventArgs> m_MessageReceived;

		private static void Record(string call)
		{
			Calls.Add(call);
			Debug.Log("[FirebaseMessaging] " + call);
		}

		/// <summary>
		/// This stub only stores the handler and never raises TokenReceived. The real SDK raises it
		/// once the device gets a registration token.
		/// </summary>
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add { Record("TokenReceived += " + value.Method.Name); m_TokenReceived += value; }
			remove { Record("TokenReceived -= " + value.Method.Name); m_TokenReceived -= value; }
		}

		/// <summary>
		/// Stored only, so no message ever reaches the handler. The real SDK raises this for each
		/// message that arrives.
		/// </summary>
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived
		{
			add { Record("MessageReceived += " + value.Method.Name); m_MessageReceived += value; }
			remove { Record("MessageReceived -= " + value.Method.Name); m_MessageReceived -= value; }
		}
	}
}
