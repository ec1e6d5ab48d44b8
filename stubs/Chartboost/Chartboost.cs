// Stand-in for the Chartboost SDK (no ad network): logs each request, no ad is ever cached or shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		/// <summary>
		/// Only Default is predefined here, whereas the SDK's CBLocation also offers named
		/// locations such as Startup and HomeScreen.
		/// </summary>
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public static CBLocation locationFromName(string name)
		{
			return name == Default.name ? Default : new CBLocation(name);
		}

		public override string ToString()
		{
			return name;
		}

		public override bool Equals(object obj)
		{
			return obj is CBLocation && ((CBLocation)obj).name == name;
		}

		public override int GetHashCode()
		{
			return name.GetHashCode();
		}
	}

	/// <summary>
	/// Has no members here, whereas the SDK's enum names each failure reason, such as an
	/// unavailable internet connection.
	/// </summary>
	public enum CBImpressionError
	{
	}

	public static class Chartboost
	{
		// Test hook: every request, as "method:location", in order.
		public static readonly List<string> Requests = new List<string>();

		// Public delegate fields (not C# events): they fire only when a test raises them.
		public static Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static Action<CBLocation> didDismissInterstitial;
		public static Action<CBLocation> didCloseInterstitial;
		public static Action<CBLocation> didClickInterstitial;
		public static Action<CBLocation> didCacheInterstitial;
		public static Func<CBLocation, bool> shouldDisplayInterstitial;
		public static Action<CBLocation> didDisplayInterstitial;
		public static Action<CBLocation, CBImpressionError> didFailToLoadMoreApps;
		public static Action<CBLocation> didDismissMoreApps;
		public static Action<CBLocation> didCloseMoreApps;
		public static Action<CBLocation> didClickMoreApps;
		public static Action<CBLocation> didCacheMoreApps;
		public static Func<CBLocation, bool> shouldDisplayMoreApps;
		public static Action<CBLocation> didDisplayMoreApps;
		public static Action<CBLocation, CBImpressionError> didFailToRecordClick;
		public static Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static Action<CBLocation> didDismissRewardedVideo;
		public static Action<CBLocation> didCloseRewardedVideo;
		public static Action<CBLocation> didClickRewardedVideo;
		public static Action<CBLocation> didCacheRewardedVideo;
		public static Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static Action<CBLocation, int> didCompleteRewardedVideo;
		public static Action<CBLocation> didDisplayRewardedVideo;
		public static Action<CBLocation> didCacheInPlay;
		public static Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static Action didPauseClickForConfirmation;

		static void Request(string method, CBLocation location)
		{
			string entry = method + ":" + location;
			Requests.Add(entry);
			Debug.Log("[Chartboost stand-in] " + entry + " (no ad available)");
		}

		public static void cacheInterstitial(CBLocation location)
		{
			Request("cacheInterstitial", location);
		}

		public static void showInterstitial(CBLocation location)
		{
			Request("showInterstitial", location);
		}

		public static void cacheMoreApps(CBLocation location)
		{
			Request("cacheMoreApps", location);
		}

		public static void showMoreApps(CBLocation location)
		{
			Request("showMoreApps", location);
		}
	}
}
