// Stand-in for the Upsight SDK (no ad network): logs each content request, never shows content.
using System.Collections.Generic;
using UnityEngine;

public static class Upsight
{
	// Test hook: the placement of every content request, in order.
	public static readonly List<string> Requests = new List<string>();

	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, Dictionary<string, object> dimensions)
	{
		Requests.Add(placementID);
		Debug.Log("[Upsight stand-in] sendContentRequest " + placementID + " (no content available)");
	}
}
