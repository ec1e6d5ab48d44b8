using UnityEngine;
using System;
using System.Collections.Generic;

public class AdColonyInit : MonoBehaviour {
	public string version = "Developer version number, up to 20 characters";

	public string iOS_appId = "YOUR_ADCOLONY_IOS_APP_ID";
	public List<string> iOS_zoneIds = new List<string>(new string[] {"YOUR_ADCOLONY_IOS_ZONE_ID"});
	public List<string> iOS_v4vcIds = new List<string>(new string[] {"YOUR_ADCOLONY_IOS_V4VC_ZONE_ID"});

	string[] zoneIds;
	string[] v4vcIds;

	public string Android_appId = "YOUR_ADCOLONY_ANDROID_APP_ID";
	public List<string> Android_zoneIds = new List<string>(new string[] {"YOUR_ADCOLONY_ANDROID_ZONE_ID"});
	public List<string> Android_v4vcIds = new List<string>(new string[] {"YOUR_ADCOLONY_ANDROID_V4VC_ZONE_ID"});

	List<AudioSource> audios;

	static AdColonyInit instance = null;
	static Action<bool> _callback = null;
	
	//Awake is always called before any Start functions
	void Awake()
	{
		//Check if instance already exists
		if (instance == null)   {	//if not, set instance to this
			instance = this;
			//Sets this GameObject to not be destroyed when reloading scene
			DontDestroyOnLoad(transform.gameObject);
		}//If instance already exists...
		else{ //Destroy this, this enforces our singleton pattern so there can only be one instance.
			Destroy(this);
		}

	}

	static AdColonyInit Instance {
		get {
			return instance;
		}
	}

	void Start () {
		audios = new List<AudioSource> ();
		Initialize (version, Android_appId, Android_zoneIds, Android_v4vcIds);
	}

	void Initialize(string version, string appId, List<string> zoneIds, List<string> v4vcIds){
		this.zoneIds = zoneIds.ToArray ();
		this.v4vcIds = v4vcIds.ToArray ();

		string store = string.Empty;
		#if UNITY_IOS
		store = "apple";
		#elif UNITY_ANDROID
		store = "google";
		#endif
		
		// Format: "`version:$app_version`,`store:$store`"
		String user_metadata = String.Format("version:{0},store:{1}", version, store);
		
		// Collect all zone ids in one array (used to preload content for each zone)
		List<string> all_zones = new List<string>();
		all_zones.AddRange(zoneIds);
		all_zones.AddRange(v4vcIds);
		
		// Set up event handlers BEFORE configuring AdColony
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
		AdColony.OnV4VCResult = OnV4VCResult;
		AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
		
		// Configure with the metadata, app id and all zone ids
		AdColony.Configure(user_metadata, appId, all_zones.ToArray());
	}

	void Pause(){
		audios.ForEach( audio => audio.Pause());
	}

	void Resume(){
		audios.ForEach(audio => audio.Play());
	}
	
	void OnVideoStarted (){
		Debug.Log ("On Video Started");
		Pause();
	}
	void OnVideoFinished (bool ad_was_shown){
		Debug.Log("On Video Finished, and Ad was shown: " + (ad_was_shown));
		Resume ();
		// Execute code that should be done after an ad or video plays
		if (_callback != null) {
			_callback(ad_was_shown);
			_callback = null;
		}
	}
	void OnV4VCResult (bool success, string name, int amount){
		if (success) {
			Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
			if (name == "Coins"){
				GameController.PlusOrMinusPlayerCash(amount);
			}
		}else{
			Debug.LogWarning("V4VC FAILED!");
		}
		
	}
	void OnAdAvailabilityChange (bool avail, string zone_id){
		Debug.Log ("Ad Availability Changed to available=" + avail + " In zone: " + zone_id);
	}

	void findAudio(){
		audios.Clear();
		AudioSource[] sources = (AudioSource[])FindObjectsOfType(typeof(AudioSource));
		foreach(AudioSource audio in sources) {
			if (audio.isPlaying) {
				this.audios.Add(audio);
			}
		}
	}

	bool playVideo(int zone_idx = -1){
		findAudio ();
		if (zone_idx <= -1 || zone_idx >= zoneIds.Length){
			zone_idx = UnityEngine.Random.Range(0, zoneIds.Length);
		}
		
		var zone_id = zoneIds[zone_idx];
		Debug.Log("Status for zone: " + AdColony.StatusForZone(zone_id));
		
		// Just play one video
		if (AdColony.IsVideoAvailable(zone_id)){
			Debug.Log(String.Format("Play Video[index:{0}]", zone_idx));
			return AdColony.ShowVideoAd(zone_id);
		}else{
			Debug.Log(String.Format("Video[index:{0}] Not Available", zone_idx));
			return false;
		}
	}
	
	bool doV4VC(bool isOffer, bool popup_result, int v4vc_idx = -1){
		findAudio ();
		if (v4vc_idx <= -1 || v4vc_idx >= v4vcIds.Length){
			v4vc_idx = UnityEngine.Random.Range(0, v4vcIds.Length);
		}
		
		var zone_id = v4vcIds[v4vc_idx];
		Debug.Log("Status for zone: " + AdColony.StatusForZone(zone_id));
		
		// Just play one video
		if (AdColony.IsV4VCAvailable(zone_id)){
			Debug.Log(String.Format("Do V4VC[index:{0}]", v4vc_idx));
			if(isOffer){
				AdColony.OfferV4VC(popup_result, zone_id);
			}else{
				AdColony.ShowV4VC(popup_result, zone_id);
			}
			return true;
		}else{
			Debug.Log(String.Format("V4VC[index:{0}] Not Available", v4vc_idx));
			return false;
		}
	}


	public static void ShowVideoAd(int zone_idx = -1, Action<bool> callback = null) {
		_callback = callback;
		if (!Instance.playVideo (zone_idx)){
			if (_callback != null) {
				_callback(false);
				_callback = null;
			}
		}
	}
	
	public static void OfferV4VC(int v4vc_idx = -1){
		Instance.doV4VC(true, true, v4vc_idx);
	}
	
	public static void OfferV4VC(bool popup_result, int v4vc_idx = -1){
		Instance.doV4VC (true, popup_result, v4vc_idx);
	}
	
	public static void ShowV4VC(int v4vc_idx = -1, Action<bool> callback = null){
		_callback = callback;
		if (!Instance.doV4VC (false, _callback == null, v4vc_idx)) {
			if (_callback != null) {
				_callback(false);
				_callback = null;
			}
		}
	}
	
	public static void ShowV4VC(bool popup_result, int v4vc_idx = -1){
		Instance.doV4VC (false, popup_result, v4vc_idx);
	}
}
