// Stands in for Unity's Social API (UnityEngine.Social): the device's sign-in and achievements service.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>The account signed in on the device (the start's `login NAME`); none makes sign-in fail.</summary>
		public static string deviceAccount;
		/// <summary>User name to achievement id to the progress last reported.</summary>
		public static Dictionary<string, Dictionary<string, double>> reportedProgress = new Dictionary<string, Dictionary<string, double>>();

		static LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		/// <summary>Answers before it returns: true when recorded, false when signed out.</summary>
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool reported = user.authenticated;
			if (reported) {
				Dictionary<string, double> progressById;
				if (!reportedProgress.TryGetValue(user.userName, out progressById)) {
					progressById = new Dictionary<string, double>();
					reportedProgress[user.userName] = progressById;
				}
				progressById[achievementID] = progress;
				Debug.Log("Achievement " + achievementID + " reported at " + progress + " for " + user.userName);
			}
			else {
				Debug.Log("Achievement " + achievementID + " not reported: not signed in");
			}
			if (callback != null) {
				callback(reported);
			}
		}

		/// <summary>No account, signed out, nothing reported.</summary>
		public static void Reset()
		{
			deviceAccount = null;
			reportedProgress.Clear();
			user = new LocalUser();
		}

		class LocalUser : ILocalUser
		{
			public string userName { get; private set; } = string.Empty;
			public bool authenticated { get; private set; }

			/// <summary>Signs in as the device's account; answers before it returns.</summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = !string.IsNullOrEmpty(deviceAccount);
				userName = authenticated ? deviceAccount : string.Empty;
				Debug.Log(authenticated ? "Signed in as " + userName : "Sign-in failed: no account on the device");
				if (callback != null) {
					callback(authenticated);
				}
			}
		}
	}
}
