// Stand-in for the Unity engine's Social API and its SocialPlatforms interfaces; the default platform is a local one that answers reports (not the real engine).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// Every static call goes to Active, which is made as a Local platform on first read; Reset
	/// drops it, so the next read makes a new one whose user is signed out.
	/// </summary>
	public static class Social
	{
		static ISocialPlatform s_active;
		public static ISocialPlatform Active
		{
			get { if (s_active == null) s_active = new Local(); return s_active; }
			set { s_active = value; }
		}
		internal static void Reset() { s_active = null; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The default platform: sign-in succeeds for a local user; reports are answered with whether it is signed in.</summary>
	public class Local : ISocialPlatform
	{
		readonly LocalUser m_user = new LocalUser();
		public ILocalUser localUser { get { return m_user; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(m_user.authenticated);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(m_user.authenticated);
		}
		public void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
		public void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}
	}
}
