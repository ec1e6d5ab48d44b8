/*
 * Keeps one FacebookInitialize component alive, starts login through a FacebookLogin component it
 * adds to its own GameObject, and, on the login result, starts the app info, gift, score and
 * friend queries before fetching the user's profile and picture. Only the /me step is waited for.
 * When it ends, isInited is set and the callback saved by Initialize runs, so IsLoggedIn can turn
 * true only after that point. Static Utils and Gifting objects are shared by all callers, and app
 * and user data sit in static dictionaries that are requested again only while empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class FacebookInitialize : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake. Initialize dereferences it, so it must only be called after an
	/// instance has awoken.
	/// </summary>
	public static FacebookInitialize Singleton { get; private set; }
	/// <summary>
	/// Built the first time the class is used, while isInited is still null, so the constructor's
	/// score query is skipped.
	/// </summary>
	public static FacebookUtils Utils = new FacebookUtils();
	public static FacebookGifting Gifting = new FacebookGifting();
	public string TestAppId = "YOUR_TEST_APP_ID";
	public string TestUserId = "YOUR_TEST_USER_ID";
	public string TestAccessToken;
	public static bool Starting;
	private static FacebookLogin fblogin;
	void Awake () {
		if(Singleton == null) {
			Singleton = this;
		} else {
			// Destroys only the extra component and leaves its GameObject in place.
			Destroy(this);
			return;
		}
	}
#region Enable|Inited
	/// <summary>
	/// Persisted through xDataPrefs under the Facebook section, so the opt-in survives restarts.
	/// </summary>
	public static bool IsEnabled { get{return xDataPrefs.Get<bool>("Facebook","IsEnabled");} set{xDataPrefs.Set("Facebook","IsEnabled",value);} }
	public static bool permissible = true;
	/// <summary>
	/// null means no login attempt has finished, false means login failed, and true means login
	/// succeeded and the user info was asked for.
	/// </summary>
	public static bool? isInited = null;
	public static void Enjoy(Action action = null) {
		IsEnabled = true;
		Initialize(action);
	}
	public static void AskEnjoy(System.Action<bool> callback, Action action = null) {
		// The callback gets the answer before Enjoy starts login. On cancel, IsEnabled is left as
		// it was.
		UIMessage.ShowConform("EnableFacebook",delegate(UIMessage.ConformEnum idx) {
			if(idx == UIMessage.ConformEnum.OK) {
				callback(true);
				Enjoy(action);
			} else {
				callback(false);
			}
		},false);
	}
	/// <summary>
	/// When offline it only logs, and action is neither stored nor run. Online, fbcallback is
	/// overwritten, so if Initialize is called twice before login ends, only the last action runs.
	/// The FacebookLogin component is added once and then reused.
	/// </summary>
	public static void Initialize(Action action = null) {
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			fbcallback = action;
			if(!fblogin) {
				fblogin = Singleton.gameObject.AddComponent<FacebookLogin>();
			}
			fblogin.Initialize();
		} else {
			Debug.LogError("[FB] Internet is not reachable!");
		}
	}
	/// <summary>
	/// Also true after a failed login, since only null counts as not inited.
	/// </summary>
	public static bool IsInited { get{return isInited != null;} }
	public static bool IsLoggedIn {
		get {
			if(FB.IsLoggedIn && IsInited && permissible) {
				return true;
			} else {
				return false;
			}
		}
	}
	private static Action fbcallback;
	/// <summary>
	/// IsLoggedIn still needs isInited, which is unset here, so every Utils call passes force to
	/// skip that check. These queries start together and are not waited for; only the completion of
	/// GetUserInfo sets isInited and runs fbcallback.
	/// </summary>
	public void OnLoggedIn(bool IsOK) {
		if(IsOK) {
			GetAppInfo();
			Gifting.QueryGifts(true);
			Utils.InitMyScore(true);
			Utils.GetAppUserInMyFriends(true);
			Utils.GetAllMyFriends(true);
			GetUserInfo(()=>{
				isInited = true;
				if(fbcallback != null) {fbcallback();}//回调
				UIMessage.HideProgressing();
			});
		} else {
			isInited = false;
			if(fbcallback != null) {fbcallback();}//回调
			UIMessage.HideProgressing();
		}
	}
#endregion
#region APP Infomation
	public static string AppId { get{return FB.AppId;} }
	public static string AccessToken { get{return FB.AccessToken;} }
	private static Dictionary<string,object> AppInfos = new Dictionary<string, object>();
	/// <summary>
	/// A missing key yields an empty string, which ShareToMyWall and PostToMyWall treat as not
	/// ready.
	/// </summary>
	private static string GetAppInfoValueByKey(string key) {
		return AppInfos.ContainsKey(key) ? AppInfos[key].ToString() : string.Empty;
	}
	public static string AppLink { get{return GetAppInfoValueByKey("link");} }
	public static string AppLogoUrl { get{return GetAppInfoValueByKey("logo_url");} }
	/// <summary>
	/// Asks only while AppInfos is empty, so after one parsed response, later logins reuse it.
	/// </summary>
	private void GetAppInfo() {
		if(AppInfos.Count == 0) {
		Debug.Log("GetAppInfo...");
		FBExt.API("/app",
			HttpMethod.GET,
			delegate(FBResult result) {
				Debug.Log("GetAppInfo:");
				Debug.Log(result.ToString());
				if(result.TryParse(out AppInfos)) {
				}
			},
			null
		);
		}
	}

#endregion
#region User Information
	public static string UserId { get{return FB.UserId;} }
	public static Texture2D UserImage { get; private set; }
	private static Dictionary<string,object> UserInfos = new Dictionary<string, object>();
	private static string GetUserInfoValueByKey(string key) {
		return UserInfos.ContainsKey(key) ? UserInfos[key].ToString() : string.Empty;
	}
	public static string UserName { get{return GetUserInfoValueByKey("name");} }
	/// <summary>
	/// onComplete runs at once when UserInfos is already filled, after a failed /me (UserInfos is
	/// emptied, so the next call asks again), or after a fresh /me and the picture arrive.
	/// </summary>
	private void GetUserInfo(Action onComplete = null) {
		if(UserInfos.Count == 0) {
		Debug.Log("GetUserInfo...");
		FBExt.API("/me",
			HttpMethod.GET,
			delegate(FBResult result) {
				Debug.Log("GetUserInfo:");
				Debug.Log(result.ToString());
				if(result.TryParse(out UserInfos)) {
				if(!string.IsNullOrEmpty(UserId)) {
					// The picture is cached to disk and the UI refreshed before onComplete runs,
					// so code waiting on login sees UserImage set.
					InitCoroutine.FetchAndShowRemoteImage(FBImageUrl(UserId),delegate(Texture2D texture) {
						UserImage = texture;
						UIUserImage.RefreshAll();
						Utils.SaveFBImage(UserId,texture);
						if(onComplete != null) {onComplete();}
					});
				}
				} else {
					UserInfos.Clear();
					if(onComplete != null) {onComplete();}
				}
			},
			null
		);
		} else if(onComplete != null) {onComplete();}
	}
	public static string FBImageUrl(string id) {
		return string.Format("http://graph.facebook.com/{0}/picture?type=square",id);
	}
#endregion
}
