// Stand-in for the Google Play Games plugin's logger (OurUtils.Logger): writes to the engine log.
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
	public class Logger
	{
		public static void d(string msg)
		{
			Debug.Log("[Play Games stand-in] " + msg);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	// The plugin's basic API namespace, named by SocialController's using (a namespace exists only with a type in it).
	public enum CommonStatusCodes
	{
		Success = 0
	}
}
