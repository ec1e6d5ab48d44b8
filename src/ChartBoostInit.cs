using UnityEngine;

/// <summary>
/// Chartboost event listener that only logs each callback, except that it allows every display and
/// keeps interstitials and More Apps cached. Handlers attach in OnEnable and detach in OnDisable,
/// so the logging handlers run only while the component is enabled.
/// </summary>
public class ChartBoostInit : MonoBehaviour {
	
#region Interstitial Delegate Methods
	
	// Called when an interstitial has failed to load. This error can happen if you call Load but there is no Internet connection,
	// the assigned impression is capped, or the session is backed off.
	void didFailToLoadInterstitial(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		
		Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
	}
	
	// Called when an interstitial has been dimissed. Listen to this delegate to reload an interstitial after it has been dismissed from view.
	void didDismissInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didDismissInterstitial: " + location);
	}
	
	// Called after an interstitial has been closed.
	void didCloseInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didCloseInterstitial: " + location);
	}
	
	// Called when a user clicks on the interstitial.
	void didClickInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didClickInterstitial: " + location);
	}
	
	// Called when a interstitial as finished caching.
	void didCacheInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didCacheInterstitial: " + location);
	}
	
	// Passes YES if showing an interstitial is currently allowed. Passes NO if showing interstitials an interstitial would interrupt some gameplay that requires user control, such as games with timers or rounds, and networked games.
	bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("shouldDisplayInterstitial: " + location);		
		// Always true, so interstitials are never held back, whatever the game is doing.
		return true;
	}
	
	// Called when an interstitial has been displayed on the screen.
	void didDisplayInterstitial(ChartboostSDK.CBLocation location) {
		Debug.Log("didDisplayInterstitial: " + location);
	}
	
#endregion
	
#region More Apps Delegate Methods
	
	// Called when the More Apps page has been dismissed from the screen.
	void didDismissMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log("didDismissMoreApps at location: " + location);
	}
	
	//Called when the More Apps page has failed to load.  This error can happen if you call Load but there is no Internet connection or the session is backed off.
	void didFailToLoadMoreApps(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadMoreApps: {0} at location: {1}", error, location));
		
	}
	
	// Called when the More Apps page has been closed.
	void didCloseMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("didCloseMoreApps at location: {0}", location));
	}
	
	// Called when the More Apps page has been clicked.
	void didClickMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("didClickMoreApps at location: {0}", location));
	}
	
	// Called when the More Apps page has finished caching.
	void didCacheMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("didCacheMoreApps at location: {0}", location));
	}
	
	// Passes YES if the More Apps page is currently available to be shown. Passes NO if showing the More Apps page would interrupt some gameplay that requires user control, such as games with timers or rounds, and networked games.
	bool shouldDisplayMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log(string.Format("shouldDisplayMoreApps at location: {0}", location));
		// Always true, so the More Apps page is never held back.
		return true;
	}
	
	// Called when the More Apps page has been displayed.
	void didDisplayMoreApps(ChartboostSDK.CBLocation location) {
		Debug.Log("didDisplayMoreApps: " + location);
	}

	/// <summary>
	/// Called when Chartboost cannot record a click at a location. The error is logged with its
	/// location.
	/// </summary>
	void didFailToRecordClick(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error){
		Debug.Log(string.Format("didFailToRecordClick: {0} at location: {1}", error, location));
	}
	
#endregion
	
#region Rewarded Video Delegate Methods
	
	// Called when an rewarded video has failed to load. This error can happen if you call Load but there is no Internet connection,
	// the assigned impression is capped, or the session is backed off.
	void didFailToLoadRewardedVideo(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location));
	}
	
	// Called when the rewarded video has been dismissed.
	void didDismissRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didDismissRewardedVideo: " + location);
	}
	
	// Called after a rewarded video has been viewed completely and the user is eligible for the reward.
	void didCloseRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didCloseRewardedVideo: " + location);
	}
	
	// Called when the rewarded video has been clicked.
	void didClickRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didClickRewardedVideo: " + location);
	}
	
	// Called when a rewarded video as finished caching.
	void didCacheRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didCacheRewardedVideo: " + location);
	}
	
	// Passes YES if showing an rewarded video is currently allowed. Passes NO if showing interstitials an interstitial would interrupt some gameplay that requires user control, such as games with timers or rounds, and networked games.
	bool shouldDisplayRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("shouldDisplayRewardedVideo: " + location);
		
		// Always true, so rewarded videos are never held back.
		return true;
	}
	
	// Callback for rewarded videos.
	void didCompleteRewardedVideo(ChartboostSDK.CBLocation location, int reward) {
		// The reward is only logged; this handler adds no coins to the player.
		Debug.Log(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location));
	}
	
	// Called when a reward video has been displayed on the screen.
	void didDisplayRewardedVideo(ChartboostSDK.CBLocation location) {
		Debug.Log("didDisplayRewardedVideo: " + location);
	}
	
#endregion
	
#region InPlay Delegate Methods
	
	/// <summary>
	/// Called when InPlay content finishes caching at a location.
	/// </summary>
	void didCacheInPlay(ChartboostSDK.CBLocation location) {
		Debug.Log("didCacheInPlay called: " + location);
	}
	
	/// <summary>
	/// Called when InPlay content fails to load. The error is logged with its location.
	/// </summary>
	void didFailToLoadInPlay(ChartboostSDK.CBLocation location, ChartboostSDK.CBImpressionError error) {
		Debug.Log(string.Format("didFailToLoadInPlay: {0} at location: {1}", error, location));
	}
	
#endregion
	
#region Confirm UI Delegate Methods

	/// <summary>
	/// Logged only; this class takes no further action on the paused click.
	/// </summary>
	void didPauseClickForConfirmation() {
		Debug.Log("didPauseClickForConfirmation called");
	}
	
#endregion
	/// <summary>
	/// These events are reached through the type name, so each += keeps this object referenced
	/// until the matching -= in OnDisable. Add any new handler to both methods as a pair.
	/// </summary>
	void OnEnable() {
		//Interstitial Events
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
		ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
		ChartboostSDK.Chartboost.didCacheInterstitial += didCacheInterstitial;
		ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		
		//MoreApps Events
		ChartboostSDK.Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		ChartboostSDK.Chartboost.didDismissMoreApps += didDismissMoreApps;
		ChartboostSDK.Chartboost.didCloseMoreApps += didCloseMoreApps;
		ChartboostSDK.Chartboost.didClickMoreApps += didClickMoreApps;
		ChartboostSDK.Chartboost.didCacheMoreApps += didCacheMoreApps;
		ChartboostSDK.Chartboost.shouldDisplayMoreApps += shouldDisplayMoreApps;
		ChartboostSDK.Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		ChartboostSDK.Chartboost.didFailToRecordClick += didFailToRecordClick;
		
		//RewardedVideo Events
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		
		//Confirm UI events
		ChartboostSDK.Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		
		//InPlay Events
		
		ChartboostSDK.Chartboost.didCacheInPlay += didCacheInPlay;
		ChartboostSDK.Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		
	}
	
	/// <summary>
	/// This must remove exactly what OnEnable added. A handler left attached would keep firing into
	/// a disabled or destroyed component.
	/// </summary>
	void OnDisable() {
		//Interstitial Events
		ChartboostSDK.Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
		ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
		ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
		ChartboostSDK.Chartboost.didCacheInterstitial -= didCacheInterstitial;
		ChartboostSDK.Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		
		//MoreApps Events
		ChartboostSDK.Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		ChartboostSDK.Chartboost.didDismissMoreApps -= didDismissMoreApps;
		ChartboostSDK.Chartboost.didCloseMoreApps -= didCloseMoreApps;
		ChartboostSDK.Chartboost.didClickMoreApps -= didClickMoreApps;
		ChartboostSDK.Chartboost.didCacheMoreApps -= didCacheMoreApps;
		ChartboostSDK.Chartboost.shouldDisplayMoreApps -= shouldDisplayMoreApps;
		ChartboostSDK.Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		ChartboostSDK.Chartboost.didFailToRecordClick -= didFailToRecordClick;
		
		//RewardedVideo Events
		ChartboostSDK.Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		ChartboostSDK.Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		ChartboostSDK.Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		ChartboostSDK.Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		ChartboostSDK.Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		ChartboostSDK.Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		
		
		//InPlay Events
		ChartboostSDK.Chartboost.didCacheInPlay -= didCacheInPlay;
		ChartboostSDK.Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		
		//Confirm UI Events

		ChartboostSDK.Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
	}
	
#region Initialization
	// The recache handlers, kept so that OnDestroy removes them.
	System.Action<ChartboostSDK.CBLocation> recacheInterstitial, recacheMoreApps;

	/// <summary>
	/// Start runs once, after the first OnEnable, so the logging handlers are already attached when
	/// these caches are requested.
	/// </summary>
	void Start(){
		// More Apps is cached only at the Default location.
		ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);
		// Location names are plain strings. Code that shows ads must use the same names to use
		// these caches.
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.locationFromName("game_result"));
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.locationFromName("game_exit"));
		ChartboostSDK.Chartboost.cacheInterstitial (ChartboostSDK.CBLocation.locationFromName("game_launch"));
		
		// This recaches the same location as soon as one is displayed, so the next show has
		// content ready. OnDisable never removes this lambda, so it stays attached while the
		// component is disabled; OnDestroy removes it.
		ChartboostSDK.Chartboost.didDisplayInterstitial += recacheInterstitial = (loc) => {
			ChartboostSDK.Chartboost.cacheInterstitial(loc);
		};
		
		// The same recache for More Apps, also never removed in OnDisable.
		ChartboostSDK.Chartboost.didDisplayMoreApps += recacheMoreApps = (loc) => {
			ChartboostSDK.Chartboost.cacheMoreApps(loc);
		};
	}

	void OnDestroy(){
		ChartboostSDK.Chartboost.didDisplayInterstitial -= recacheInterstitial;
		ChartboostSDK.Chartboost.didDisplayMoreApps -= recacheMoreApps;
	}

#endregion
}
