// Stand-in for the Google Play Games plugin's PlayGamesPlatform (no server): sign-in succeeds for a local user; reports are kept for tests.
using System;
using System.Collections.Generic;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// Test hooks: whether sign-in succeeds, and what was reported or shown, in order.
		public static bool StandInSignInSucceeds = true;
		public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
		public static readonly List<KeyValuePair<string, double>> ReportedProgress = new List<KeyValuePair<string, double>>();
		public static readonly List<string> ShownUIs = new List<string>();

		static PlayGamesPlatform instance;
		readonly LocalUser user = new LocalUser();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Logger.d("Activating PlayGamesPlatform.");
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void SignOut()
		{
			Logger.d("SignOut");
			user.authenticated = false;
		}

		// Kept and answered true only when signed in; otherwise answered false.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Logger.d(string.Format("ReportScore {0} to {1}", score, board));
			if (user.authenticated)
			{
				ReportedScores.Add(new KeyValuePair<string, long>(board, score));
			}
			if (callback != null)
			{
				callback(user.authenticated);
			}
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Logger.d(string.Format("ReportProgress {0} {1}", achievementID, progress));
			if (user.authenticated)
			{
				ReportedProgress.Add(new KeyValuePair<string, double>(achievementID, progress));
			}
			if (callback != null)
			{
				callback(user.authenticated);
			}
		}

		public void ShowAchievementsUI()
		{
			Logger.d("ShowAchievementsUI");
			ShownUIs.Add("Achievements");
		}

		public void ShowLeaderboardUI()
		{
			Logger.d("ShowLeaderboardUI");
			ShownUIs.Add("Leaderboard");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			// Answers at once, inside the call (synchronous).
			public void Authenticate(Action<bool> callback)
			{
				authenticated = StandInSignInSucceeds;
				Logger.d("Authenticate: " + (authenticated ? "signed in" : "failed"));
				if (callback != null)
				{
					callback(authenticated);
				}
			}
		}
	}
}
