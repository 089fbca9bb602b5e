// Stand-in for the Ixdalor platform SDK (Ixdalor, People, User, Auth, Error, Analytics, RemoteNotification): signs in one local test user and keeps what it is given.
using System;
using System.Collections.Generic;

namespace Ixdalor
{
	public static class Ixdalor
	{
		public class IxdalorUIVisibleNotification
		{
			public bool visible;
		}

		/// <summary>
		/// Raised when the SDK's own screens open (visible) and close (not visible).
		/// </summary>
		public static event Action<IxdalorUIVisibleNotification> IxdalorUIVisible;

		public static void initializeIxdalorWithStandardParameters(ServerEnvironment environment, string appId, string clientVersion, string oauthKey, string oauthKeySecret)
		{
			UnityEngine.Debug.Log("Ixdalor: initialized for " + appId + " " + clientVersion + " on " + environment);
		}

		internal static void notifyUIVisible(bool visible)
		{
			if (IxdalorUIVisible != null)
			{
				IxdalorUIVisible(new IxdalorUIVisibleNotification { visible = visible });
			}
		}
	}

	public class Error
	{
		public string description;
		public string localizedDescription;

		public Error(string description)
		{
			this.description = description;
			this.localizedDescription = description;
		}

		public override string ToString()
		{
			return "Ixdalor.Error: " + description;
		}
	}

	public class User
	{
		public string uid;
	}

	public static class People
	{
		/// <summary>
		/// The local test user while signed in through SocialService, else null.
		/// </summary>
		internal static User currentUser;

		public static void getCurrentUser(Action<SimpleAPIStatus, Error, User> callback)
		{
			if (currentUser == null)
			{
				callback(SimpleAPIStatus.SimpleAPIStatusError, new Error("Not logged in"), null);
				return;
			}
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, currentUser);
		}
	}

	public static class Auth
	{
		/// <summary>
		/// The verifier is made from the token: "verifier-" + token.
		/// </summary>
		public static void authorizeToken(string token, Action<SimpleAPIStatus, Error, string> callback)
		{
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null, "verifier-" + token);
		}

		public static void executeUserUpgradeWithParams(List<string> paramNames, List<string> paramValues, Action<CancelableAPIStatus, Error> callback)
		{
			UnityEngine.Debug.Log("Ixdalor: user upgrade " + string.Join(",", paramNames));
			callback(CancelableAPIStatus.CancelableAPIStatusSuccess, null);
		}
	}

	public static class Analytics
	{
		/// <summary>
		/// Every reported event as given, for the tests to read: reportEvent's JSON, and reportGameEvent's name, payload and player state.
		/// </summary>
		public static readonly List<string> events = new List<string>();
		public static readonly List<string[]> gameEvents = new List<string[]>();

		public static void reportEvent(string json)
		{
			events.Add(json);
			UnityEngine.Debug.Log("Ixdalor.Analytics: " + json);
		}

		public static void reportGameEvent(string name, string payloadJson, string playerStateJson)
		{
			gameEvents.Add(new string[] { name, payloadJson, playerStateJson });
			UnityEngine.Debug.Log("Ixdalor.Analytics: " + name + " " + payloadJson + " " + playerStateJson);
		}
	}

	public static class RemoteNotification
	{
		public static bool enabled = true;

		public static void setRemoteNotificationsEnabled(bool enable, Action<SimpleAPIStatus, Error> callback)
		{
			enabled = enable;
			callback(SimpleAPIStatus.SimpleAPIStatusSuccess, null);
		}
	}
}
