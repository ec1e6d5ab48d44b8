/*
 * Wraps Graph API and FQL calls made for the logged-in player: posting to the wall, reading friend
 * lists, sending invites, reading and reporting leaderboard scores, deleting requests and caching
 * friends' pictures as files. Most public calls return at once when FacebookInitialize.IsLoggedIn
 * is false, and a force flag lets the login flow run them before that turns true. Responses arrive
 * through callbacks that refill the list fields later. The flags isSharing, isPosting and
 * isInviting block a second request of the same kind until the first answers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class FacebookUtils {

	/// <summary>
	/// Replaced by a new list on each parsed query response. The getters hand out whichever list is
	/// current at call time.
	/// </summary>
	private List<object> AppUserInMyFriends = new List<object>();
	private List<object> AllMyFriends = new List<object>();

	/// <summary>
	/// AnalyzeScores refills AllScores and FriendsScores, and GetFriendsAndScores refills
	/// FriendsAndScores. Each entry merges a user row with a score row.
	/// </summary>
	public List<Dictionary<string, object>> AllScores = new List<Dictionary<string, object>>();
	public List<Dictionary<string, object>> FriendsScores = new List<Dictionary<string, object>>();
	public List<Dictionary<string, object>> FriendsAndScores = new List<Dictionary<string, object>>();

	public FacebookUtils() {
		GetFriendsAndScores(null);
	}

	public void OpenAppWeb() {
		Application.OpenURL(string.Format("https://www.facebook.com/appcenter/{0}",FB.AppId));
	}

	/// <summary>
	/// Builds the JSON object that FQL takes for several named queries, doubling braces in the
	/// format to emit literal ones. For example, query1 A and query2 B give
	/// {"query1":"A","query2":"B"}, in the dictionary's enumeration order.
	/// </summary>
	private string Multiquery(Dictionary<string,string> dict) {
		List<string> pairs = new List<string>();
		foreach(KeyValuePair<string,string> item in dict) {
			pairs.Add(string.Format("\"{0}\":\"{1}\"",item.Key,item.Value));
		}
		return string.Format("{{{0}}}",string.Join(",",pairs.ToArray()));
	}

#region Share to My Wall
	/// <summary>
	/// Time of the last counted share, kept in xDataPrefs across restarts and checked with
	/// NetworkTime.IsNewDay.
	/// </summary>
	public DateTime ShareDT { get{return xDataPrefs.Get<DateTime>("Facebook","ShareDT");} set{xDataPrefs.Set("Facebook","ShareDT",value);} }
	private bool isSharing;
	/// <summary>
	/// Returns silently, without setting isSharing, when not logged in or when AppLink or
	/// AppLogoUrl is still empty because AppInfos is not filled. isSharing is cleared on any
	/// response, but the alert and action follow only a response that parses to a dictionary
	/// holding an id.
	/// </summary>
	public void ShareToMyWall(int reward = 0, Action action = null) {
		if(isSharing) {return;}
		if(FacebookInitialize.IsLoggedIn) {
		if(!string.IsNullOrEmpty(FacebookInitialize.AppLink) && !string.IsNullOrEmpty(FacebookInitialize.AppLogoUrl)) {
			isSharing = true;
			Debug.Log("ShareToMyWall...");
			FacebookDelegate callback = delegate(FBResult result) {
				isSharing = false;
				Debug.Log("ShareToMyWall:");
				Dictionary<string,object> dict;
				if(result.TryParse(out dict) && dict.ContainsKey("id")) {
				UIMessage.ShowAlert("FB-Share-OK",()=>{
					// ShareDT moves only when network time was obtained and IsNewDay accepts the
					// stored date. The action below runs right after NetworkTime.Run is started,
					// not after its answer.
					NetworkTime.Run((datetime)=>{
						if(datetime.HasValue && NetworkTime.IsNewDay(ShareDT)) {
							ShareDT = datetime.Value;

							Debug.LogError("Undefined Facebook Share Reward!!!");
						}
					});
					if(action != null) {action();}
				},false);
				}
			};
			FeedFrictionless(callback);
		}
		}
	}
	/// <summary>
	/// Posts the message and link straight to the feed, with no dialog.
	/// </summary>
	private void FeedFrictionless(FacebookDelegate onCallback) {
		FBExt.API("/me/feed",
			HttpMethod.POST,
			onCallback,
			new Dictionary<string,string>() {
				{"message",Localization.Get("FB-Share-Message")},
				{"link",FacebookInitialize.AppLink}
			});
	}
	/// <summary>
	/// Opens the SDK feed dialog with the localized name, caption and description plus the app link
	/// and logo, passing empty or null for the other optional fields.
	/// </summary>
	private void FeedDialog(FacebookDelegate onCallback) {
		FB.Feed(string.Empty, //toId 可选
			FacebookInitialize.AppLink, //link 可选
			Localization.Get("FB-Share-Name"),
			Localization.Get("FB-Share-Caption"),
			Localization.Get("FB-Share-Description"),
			FacebookInitialize.AppLogoUrl, //pic 可选
			string.Empty, //mediaSource 可选
			string.Empty, //actionName 可选
			string.Empty, //actionLink 可选
			string.Empty, //reference 可选
			null, //properties 可选
			onCallback
		);
	}
#endregion
#region Post to My Wall
	public DateTime PostDT { get{return xDataPrefs.Get<DateTime>("Facebook","PostDT");} set{xDataPrefs.Set("Facebook","PostDT",value);} }
	private bool isPosting;
	/// <summary>
	/// Same guards and response handling as ShareToMyWall, but uploads a multipart form to
	/// /me/photos through FB.API. The message is the share text with the app link on a new line,
	/// and the image field is added only when bytes is not null.
	/// </summary>
	public void PostToMyWall(int reward = 0, byte[] bytes = null, Action action = null) {
		if(isPosting) {return;}
		if(FacebookInitialize.IsLoggedIn) {
		if(!string.IsNullOrEmpty(FacebookInitialize.AppLink) && !string.IsNullOrEmpty(FacebookInitialize.AppLogoUrl)) {
			isPosting = true;
			Debug.Log("PostToMyWall...");
			FacebookDelegate callback = delegate(FBResult result) {
				isPosting = false;
				Debug.Log("PostToMyWall:");
				Dictionary<string,object> dict;
				if(result.TryParse(out dict) && dict.ContainsKey("id")) {
				UIMessage.ShowAlert("FB-Share-OK",()=>{
					NetworkTime.Run((datetime)=>{
						if(datetime.HasValue && NetworkTime.IsNewDay(PostDT)) {
							PostDT = datetime.Value;

							Debug.LogError("Undefined Facebook Post Reward!!!");
						}
					});
					if(action != null) {action();}
				},false);
				}
			};
			WWWForm wwwform = new WWWForm();
			wwwform.AddField("message",Localization.Get("FB-Share-Message") + "\n" + FacebookInitialize.AppLink);
			if(bytes != null) {wwwform.AddBinaryData("image",bytes);}
			FB.API("/me/photos",HttpMethod.POST,callback,wwwform);
		}
		}
	}
#endregion
#region QueryPermissions
	/// <summary>
	/// Returns the list held before the request, not its result. When logged out without force, it
	/// sends nothing and returns a new empty list.
	/// </summary>
	public List<object> GetAppUserInMyFriends(bool force = false) {
		if(FacebookInitialize.IsLoggedIn || force) {
		Debug.Log("GetAppUserInMyFriends...");
		FBExt.API("/fql",
			HttpMethod.GET,
			delegate(FBResult result) {
				Debug.Log("GetAppUserInMyFriends:");
				Dictionary<string, object> dict;
				if(result.TryParse(out dict)) {
					// Clear empties the old list object in place, so a list handed out earlier by
					// this method ends up empty rather than updated.
					AppUserInMyFriends.Clear();
					AppUserInMyFriends = dict["data"].ToFBList();
					Debug.Log("The latest count of AppUserInMyFriends is " + AppUserInMyFriends.Count);
				}
			},
			new Dictionary<string,string>() {
				{"q","SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) AND is_app_user = 1"}
			});
		return AppUserInMyFriends;
		}
		return new List<object>();
	}
	public List<object> GetAllMyFriends(bool force = false) {
		if(FacebookInitialize.IsLoggedIn || force) {
		Debug.Log("GetAllMyFriends...");
		FBExt.API("/fql",
			HttpMethod.GET,
			delegate(FBResult result) {
				Debug.Log("GetAllMyFriends:");
				Dictionary<string, object> dict;
				if(result.TryParse(out dict)) {
					AllMyFriends.Clear();
					AllMyFriends = dict["data"].ToFBList();
					Debug.Log("The latest count of AllMyFriends is " + AllMyFriends.Count);
					// Each refresh of the friend list also requests every friend's picture.
					GetAllMyFriendsFBImage();
				}
			},
			new Dictionary<string,string>() {
				{"q","SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me())"}
			});
		return AllMyFriends;
		}
		return new List<object>();
	}
#endregion
#region Invite
	private bool isInviting;
	/// <summary>
	/// Opens an app request dialog limited to friends who do not use the app. A response with
	/// cancelled only logs, one with both request and to shows the success alert, and any other
	/// parsed response does nothing. isInviting is shared with InviteMyFriend, so neither can start
	/// while the other waits.
	/// </summary>
	public void InviteMyFriends() {
		if(isInviting) {return;}
		if(FacebookInitialize.IsLoggedIn) {
		isInviting = true;
		Debug.Log("InviteMyFriends...");
		FacebookDelegate callback = delegate(FBResult result) {
			isInviting = false;
			Debug.Log("InviteMyFriends:");
			Dictionary<string,object> dict;
			if(result.TryParse(out dict)) {
				if(dict.ContainsKey("cancelled")) {
					Debug.Log("Invited friends cancelled.");
				} else if(dict.ContainsKey("request") && dict.ContainsKey("to")) {
					List<object> invitedFriends = dict["to"].ToFBList();
					Debug.Log(string.Format("Invited {0} friends.",invitedFriends.Count));
					UIMessage.ShowAlert("FB-Invite-OK",null,false);
				}
			}
		};
		FB.AppRequest(
			Localization.Get("FB-Invite-Message"), //message 必需
			null, //to 可选
			"app_non_users", //filters 可选
			null, //excludeIds 可选
			null, //maxRecipients 可选
			string.Empty, //data 可选
			Localization.Get("FB-Invite-Title"), //title 可选
			callback
		);
		}
	}
	/// <summary>
	/// Same flow as InviteMyFriends, sent to one uid. The success log shows the first id in the
	/// response's to list.
	/// </summary>
	public void InviteMyFriend(string uid) {
		if(isInviting) {return;}
		if(FacebookInitialize.IsLoggedIn) {
		isInviting = true;
		Debug.Log("InviteMyFriend...");
		string title = Localization.Get("FB-Invite-Title");
		FacebookDelegate callback = delegate(FBResult result) {
			isInviting = false;
			Debug.Log("InviteMyFriend:");
			Dictionary<string,object> dict;
			if(result.TryParse(out dict)) {
				if(dict.ContainsKey("cancelled")) {
					Debug.Log(string.Format("Invited friend [uid:{0}] cancelled.",uid));
				} else if(dict.ContainsKey("request") && dict.ContainsKey("to")) {
					List<object> invitedFriend = dict["to"].ToFBList();
					Debug.Log(string.Format("Invited friend [uid:{0}] succeed.",invitedFriend[0].ToString()));
					UIMessage.ShowAlert("FB-Invite-OK",null,false);
				}
			}
		};
		FB.AppRequest(
			Localization.Get("FB-Invite-Message"), //message 必需
			new string[] {uid}, //to 可选
			"app_non_users", //filters 可选
			null, //excludeIds 可选
			null, //maxRecipients 可选
			string.Empty, //data 可选
			title, //title 可选
			callback
		);
		}
	}
#endregion
#region FQL
	/// <summary>
	/// Runs one single or multi FQL query. onComplete gets the parsed dictionary and is skipped
	/// when parsing fails.
	/// </summary>
	private void FQL(string multiquery,Action<Dictionary<string, object>> onComplete) {
		FBExt.API("/fql",
		HttpMethod.GET,
		delegate(FBResult result) {
			Debug.Log("FQL:");
			Dictionary<string, object> dict;
			if(result.TryParse(out dict)) {
				if(onComplete != null) {
					onComplete(dict);
				}
			}
		},
		new Dictionary<string,string>() {
			{"q",multiquery}
		});
	}
	/// <summary>
	/// Each score row (query1, first in data, as in GetFriendsAndScores), in score order, is
	/// paired with the name row of the same uid; a score row with no name row is left out. The
	/// target list is cleared only after a parse, so it keeps its old content on failure. Merging uses Add, so a key present in both rows would throw.
	/// </summary>
	private void AnalyzeScores(List<Dictionary<string,object>> scores,string multiquery,Action onComplete) {
		FQL(multiquery,delegate(Dictionary<string, object> response) {
			Debug.Log("AnalyzeScores:");
			List<object> dataList = response["data"].ToFBList();
			List<object> nameList = dataList[1].ToFBDict()["fql_result_set"].ToFBList();
			List<object> scoreList = dataList[0].ToFBDict()["fql_result_set"].ToFBList();
			scores.Clear();
			for(int i = 0; i < scoreList.Count; i ++) {
				Dictionary<string,object> total = new Dictionary<string, object>();
				// Both ids are compared as strings, and each score row scans the whole name list.
				object nameRow = nameList.Find(row => row.ToFBDict()["uid"].ToString() == scoreList[i].ToFBDict()["user_id"].ToString());
				if(nameRow == null) {continue;}
				foreach(KeyValuePair<string,object> item in nameRow.ToFBDict()) {
					total.Add(item.Key,item.Value);
				}
				foreach(KeyValuePair<string,object> item in scoreList[i].ToFBDict()) {
					total.Add(item.Key,item.Value);
				}
				scores.Add(total);
			}
			Debug.Log("The count of Scores is " + scores.Count);
			if(onComplete != null) {
				onComplete();
			}
		});
	}
	/// <summary>
	/// Ranks every score of the app, and query2 fetches names only for users found in query1.
	/// </summary>
	public void GetAllScores(Action onComplete) {
		if(FacebookInitialize.IsLoggedIn) {
		Debug.Log("GetAllScores...");
		string multiquery = Multiquery(new Dictionary<string, string>(){
			{"query1","SELECT user_id, value FROM score WHERE app_id = app() ORDER BY value DESC"},
			{"query2","SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT user_id FROM #query1)"}
		});
		AnalyzeScores(AllScores,multiquery,onComplete);
		}
	}
	/// <summary>
	/// Limits the ranking to the player's friends and the player.
	/// </summary>
	public void GetFriendsScores(Action onComplete) {
		if(FacebookInitialize.IsLoggedIn) {
		Debug.Log("GetFriendsScores...");
		string multiquery = Multiquery(new Dictionary<string, string>(){
			{"query1","SELECT user_id, value FROM score WHERE (user_id IN (SELECT uid2 FROM friend WHERE uid1 = me()) OR user_id = me()) AND app_id = app() ORDER BY value DESC"},
			{"query2","SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT user_id FROM #query1)"}
		});
		AnalyzeScores(FriendsScores,multiquery,onComplete);
		}
	}
	/// <summary>
	/// Lists the player and every friend, scored or not. Here query1 holds users and query2 scores,
	/// the reverse of AnalyzeScores, so indexes 0 and 1 swap. Scored rows come first by descending
	/// value, then unscored users in uid order with value -1. Example: users A, B and C, with C at
	/// 50 and A at 10, give C(50), A(10), B(-1). A failed parse leaves FriendsAndScores unchanged
	/// and skips onComplete.
	/// </summary>
	public void GetFriendsAndScores(Action onComplete) {
		if(FacebookInitialize.IsLoggedIn) {
		Debug.Log("GetFriendsAndScores...");
		string multiquery = Multiquery(new Dictionary<string, string>(){
			{"query1","SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) OR uid = me() ORDER BY uid"},
			{"query2","SELECT user_id, value FROM score WHERE user_id IN (SELECT uid FROM #query1) AND app_id = app() ORDER BY value DESC"}
		});
		FQL(multiquery,delegate(Dictionary<string,object> response) {
			Debug.Log("GetFriendsAndScores:");
			List<object> dataList = response["data"].ToFBList();
			List<object> uidList = dataList[0].ToFBDict()["fql_result_set"].ToFBList();
			List<object> scoreList = dataList[1].ToFBDict()["fql_result_set"].ToFBList();
			FriendsAndScores.Clear();

			Dictionary<string,Dictionary<string,object>> userid_friend = new Dictionary<string, Dictionary<string, object>>();
			List<string> userids = new List<string>();
			for(int i = 0; i < uidList.Count; i ++) {
				Dictionary<string,object> friend = uidList[i].ToFBDict();
				string userid = friend["uid"].ToString();
				userid_friend.Add(userid,friend);
				userids.Add(userid);
			}
			for(int i = 0; i < scoreList.Count; i ++) {
				// my friend info
				Dictionary<string,object> info = new Dictionary<string,object>();
				// my score info
				Dictionary<string,object> score = scoreList[i].ToFBDict();
				foreach(KeyValuePair<string,object> item in score) {
					info.Add(item.Key,item.Value);
				}
				// merge both by user id
				string userid = score["user_id"].ToString();
				// query2 selects only users from query1, so each score's user is expected in the
				// lookup.
				foreach(KeyValuePair<string,object> item in userid_friend[userid]) {
					info.Add(item.Key,item.Value);
				}
				// Removing scored ids leaves userids holding only unscored users, still in query1
				// order.
				userids.Remove(userid);
				FriendsAndScores.Add(info);
			}
			foreach(string userid in userids) {
				Dictionary<string,object> info = new Dictionary<string,object>();
				info.Add("user_id",userid);
				info.Add("value",-1);
				foreach(KeyValuePair<string,object> item in userid_friend[userid]) {
					info.Add(item.Key,item.Value);
				}
				FriendsAndScores.Add(info);
			}
			Debug.Log("The count of FriendsAndScores is " + FriendsAndScores.Count);
			if(onComplete != null) {
				onComplete();
			}
		});}
	}
#endregion
#region Score
	/// <summary>
	/// When /me/scores returns an empty data list, posts a score of 0 so the player has a score
	/// entry. An existing score is left alone.
	/// </summary>
	public void InitMyScore(bool force = false) {
		if(FacebookInitialize.IsLoggedIn || force) {
		Debug.Log("InitMyScore...");
		FBExt.API("/me/scores",
			HttpMethod.GET,
			delegate(FBResult result) {
				Dictionary<string,object> dict;
				if(result.TryParse(out dict)) {
					Debug.Log("InitMyScore:");
					List<object> data = dict["data"].ToFBList();
					if(data.Count == 0) {
						reportScore(0,(success)=>{
							Debug.Log(string.Format("Init Score to FB: {0}",success));
						});
					}
				}
			},
			null
		);
		}
	}
	/// <summary>
	/// Public entry, gated by login. reportScore has no such check, so InitMyScore can use it
	/// during login.
	/// </summary>
	public void ReportScore(float score, Action<bool> callback) {
		if(FacebookInitialize.IsLoggedIn) {
		reportScore(score,callback);
		}
	}
	private void reportScore(float score, Action<bool> callback = null) {
		Debug.Log("ReportScore...");
		FBExt.API("/me/scores",
			HttpMethod.POST,
			delegate(FBResult result) {
				Debug.Log("ReportScore:");
				bool success;
				// The callback runs only when the response parses as a bool; otherwise it is not
				// called.
				if(result.TryParse(out success)) {
					if(callback != null) {
						callback(success);
					}
				}
			},
			new Dictionary<string,string>() {{"score",score.ToString()}}
		);
	}
#endregion
#region RequestingRequest
	/// <summary>
	/// Sends a DELETE for the object with this id. The parsed response is not used.
	/// </summary>
	public void DeleteRequest(string id, bool force = false) {
		if(FacebookInitialize.IsLoggedIn || force) {
		Debug.Log("DeleteRequest...");
		FBExt.API(string.Format("/{0}",id),
			HttpMethod.DELETE,
			delegate(FBResult result) {
				Debug.Log("DeleteRequest:");
				Dictionary<string,object> dict;
				if(result.TryParse(out dict)) {
				}
			},
			null
		);
		}
	}
#endregion
#region FBImage
	/// <summary>
	/// Each friend row needs uid, name and pic_square, as selected by GetAllMyFriends. A download
	/// is requested per friend and saved as it arrives.
	/// </summary>
	void GetAllMyFriendsFBImage() {
		AllMyFriends.ForEach(delegate(object friend) {
			Dictionary<string,object> dict = friend.ToFBDict();
			string uid = dict["uid"].ToString();
			string name = dict["name"].ToString();
			string url = dict["pic_square"].ToString();
			InitCoroutine.FetchAndShowRemoteImage(url,delegate(Texture2D texture) {
				Debug.Log(string.Format("[uid:{0}][name:{1}] FBImage is OK",uid,name));
				SaveFBImage(uid,texture);
			});
		});
	}
	/// <summary>
	/// For id 123 the path is &lt;persistentDataPath&gt;/TEMP/FB_123.jpg. The files hold PNG bytes,
	/// which LoadImage reads whatever the extension.
	/// </summary>
	private string ImageFilePath(string id) {
		return string.Format("{0}/TEMP/FB_{1}.jpg",Application.persistentDataPath,id);
	}
	public void SaveFBImage(string uid,Texture2D texture) {
		// ImageFilePath("temp") is used only for its directory, so the TEMP folder exists before
		// writing. Creating an existing folder does nothing.
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(ImageFilePath("temp")));
		System.IO.File.WriteAllBytes(ImageFilePath(uid),texture.EncodeToPNG());
	}
	public Texture2D GetFBImage(string id) {
		if(System.IO.File.Exists(ImageFilePath(id))) {
			// The 1x1 size is only a start, since LoadImage resizes the texture to the stored
			// image.
			Texture2D texture = new Texture2D(1,1);
			texture.LoadImage(System.IO.File.ReadAllBytes(ImageFilePath(id)));
			return texture;
		} else {
			Debug.Log(string.Format("No FBImage for [uid:{0}] {1}",id,ImageFilePath(id)));
			return null;
		}
	}
#endregion
}
