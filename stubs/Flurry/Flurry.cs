// Stand-in for the Flurry analytics SDK (nothing is sent): logs each event and keeps it for tests.
using System.Collections.Generic;
using UnityEngine;

public static class Flurry
{
	// Test hook: every event logged, in order.
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, parameters));
		string text = eventName;
		if (parameters != null)
		{
			foreach (KeyValuePair<string, string> p in parameters)
			{
				text += string.Format(" {0}={1}", p.Key, p.Value);
			}
		}
		Debug.Log("[Flurry stand-in] " + text);
	}
}
