// Stand-in for the Google Play Games plugin's logger (OurUtils.Logger): writes to the engine log.
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
	public class Logger
	{
		public static bool DebugLogEnabled = true;

		public static void d(string msg)
		{
			if (DebugLogEnabled)
			{
				Debug.Log("[Play Games stand-in] " + msg);
			}
		}

		public static void w(string msg)
		{
			Debug.LogWarning("[Play Games stand-in] WARNING: " + msg);
		}

		public static void e(string msg)
		{
			Debug.LogError("[Play Games stand-in] ERROR: " + msg);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	// The plugin's basic API namespace, named by SocialController's using; only its status codes here.
	public enum CommonStatusCodes
	{
		Success = 0,
		SignInRequired = 4,
		NetworkError = 7,
		InternalError = 8
	}
}
