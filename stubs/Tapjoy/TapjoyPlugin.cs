// Stand-in for the Tapjoy plugin (no offer network): logs each request; the offer wall never opens.
using System.Collections.Generic;
using UnityEngine;

public static class TapjoyPlugin
{
	// Test hook: every request, in order.
	public static readonly List<string> Requests = new List<string>();

	public static void ShowOffers()
	{
		Requests.Add("ShowOffers");
		Debug.Log("[Tapjoy stand-in] ShowOffers (no offers available)");
	}
}
