// Plain stand-in for Unity 4's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) with the
// platform service desktop players get, Unity's "Local" one: the local user authenticates at once,
// reported scores and achievement progress are kept in memory, and ShowLeaderboardUI and
// ShowAchievementsUI print that they were asked (as Application.OpenURL does).
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}

		static readonly ILocalUser user = new LocalUser();
		static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return user; } }

		public static void ReportScore(long score, string board, Action<bool> callback) {
			scores[board] = score;
			if (callback != null) callback(user.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Social.progress[achievementID] = progress;
			if (callback != null) callback(user.authenticated);
		}

		public static void ShowLeaderboardUI() { Host.Output.Add("Social: ShowLeaderboardUI"); }

		public static void ShowAchievementsUI() { Host.Output.Add("Social: ShowAchievementsUI"); }
	}
}
