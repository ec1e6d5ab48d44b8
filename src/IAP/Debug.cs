/*
 * Wraps Unity's logger so that messages at each severity carry the "[IAP]" tag in front.
 */
using UnityEngine;

namespace IAP
{
	public class Debug
	{
		private const string TAG = "[IAP]";

		public static void Log(object message)
		{
			// string.Format turns the message into text, so a null message logs just the tag and a
			// space.
			UnityEngine.Debug.Log(string.Format("{0} {1}", TAG, message));
		}

		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(string.Format("{0} {1}", TAG, message));
		}

		public static void LogWarning(object message)
		{
			UnityEngine.Debug.LogWarning(string.Format("{0} {1}", TAG, message));
		}
	}
}
