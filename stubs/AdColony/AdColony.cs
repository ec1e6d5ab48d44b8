// Stand-in for the AdColony SDK (no ad network): logs each request; no video or V4VC is ever available.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	// Test hook: every request, as "method:zone", in order.
	public static readonly List<string> Requests = new List<string>();

	// Public delegate fields, set by the game; beyond the not-available answers below they fire only when a test raises them.
	public static Action OnVideoStarted;
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;
	public static Action<bool, string> OnAdAvailabilityChange;

	static void Request(string entry)
	{
		Requests.Add(entry);
		Debug.Log("[AdColony stand-in] " + entry);
	}

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Request("Configure:" + app_id + ":" + string.Join(",", zone_ids));
	}

	public static string StatusForZone(string zone_id)
	{
		return "off";
	}

	public static bool IsVideoAvailable(string zone_id)
	{
		return false;
	}

	public static bool IsV4VCAvailable(string zone_id)
	{
		return false;
	}

	// Not available: OnVideoFinished(false) at once, and false.
	public static bool ShowVideoAd(string zone_id)
	{
		Request("ShowVideoAd:" + zone_id);
		if (OnVideoFinished != null)
		{
			OnVideoFinished(false);
		}
		return false;
	}

	// Not available: OnV4VCResult(false, "", 0) at once, and false.
	public static bool ShowV4VC(bool popup_result, string zone_id)
	{
		Request("ShowV4VC:" + zone_id);
		if (OnV4VCResult != null)
		{
			OnV4VCResult(false, "", 0);
		}
		return false;
	}

	public static void OfferV4VC(bool popup_result, string zone_id)
	{
		ShowV4VC(popup_result, zone_id);
	}
}
