/*
 * Exercises the Facebook login, score lists, gifting, sharing and posting flows against a scripted
 * graph server. The constructor resets FacebookInitialize's static state and routes
 * FB.GraphHandler to the answers table, recording each call key and its form. It also serves web
 * requests with a time answer or a small PNG and builds the scene object and a UIMessage whose
 * panels start hidden. Tests change answers before logging in to steer a flow. LogIn, Ok and
 * ScoresScreenLoggedIn advance engine time so the coroutines behind each step finish before the
 * asserts run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Facebook;
using UnityEngine;
using Xunit;

public class FacebookTests : World
{
	// The graph server's answers by "METHOD /path" ("GET /fql{}" for a multiquery); calls as sent.
	readonly Dictionary<string, string> answers = new Dictionary<string, string>
	{
		{ "GET /app", "{\"link\":\"http://app.example\",\"logo_url\":\"http://app.example/logo.png\"}" },
		{ "GET /me", "{\"id\":\"100000000000001\",\"name\":\"Ann\"}" },
		{ "GET /me/permissions", "{\"data\":[{\"installed\":1,\"publish_actions\":1}]}" },
		{ "GET /me/scores", "{\"data\":[{\"score\":10}]}" },
		{ "GET /fql", "{\"data\":[{\"uid\":2,\"name\":\"Bo\",\"pic_square\":\"http://pic.example/2\"}]}" },
		{ "GET /fql{}", "{\"data\":[{\"fql_result_set\":[{\"uid\":2,\"name\":\"Bo\",\"pic_square\":\"http://pic.example/2\"},{\"uid\":3,\"name\":\"Cy\",\"pic_square\":\"\"},{\"uid\":4,\"name\":\"Di\",\"pic_square\":\"\"}]}," +
			"{\"fql_result_set\":[{\"user_id\":4,\"value\":70},{\"user_id\":2,\"value\":30}]}]}" },
		{ "POST /me/feed", "{\"id\":\"1_2\"}" },
		{ "POST /me/photos", "{\"id\":\"5\"}" },
		{ "POST /dialog/apprequests", "{\"request\":\"9\",\"to\":[\"2\"]}" },
	};
	/// <summary>
	/// Every key the handler built, in call order, so tests can count repeats such as two
	/// permission requests or check an exact sequence of deletes.
	/// </summary>
	readonly List<string> calls = new List<string>();
	/// <summary>
	/// The last form sent under each key; a repeated call overwrites the earlier one.
	/// </summary>
	readonly Dictionary<string, Dictionary<string, string>> forms = new Dictionary<string, Dictionary<string, string>>();

	public FacebookTests()
	{
		// Static state outlives a test instance, so the init flags, the utils and gifting objects,
		// both caches and the user picture are reset here for every test.
		FacebookInitialize.isInited = null;
		FacebookInitialize.permissible = true;
		FacebookInitialize.Utils = new FacebookUtils();
		FacebookInitialize.Gifting = new FacebookGifting();
		foreach (string name in new[] { "AppInfos", "UserInfos" })
			((IDictionary)typeof(FacebookInitialize).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		typeof(FacebookInitialize).GetProperty("UserImage").SetValue(null, null);
		FB.GraphHandler = (query, method, form) =>
		{
			// A form whose q starts with { is a multiquery and gets the suffix {}. A plain FQL
			// query maps to "GET /fql" and a multiquery to "GET /fql{}".
			string key = method + " " + query + (form != null && form.ContainsKey("q") && form["q"].StartsWith("{") ? "{}" : "");
			calls.Add(key);
			forms[key] = form;
			string json;
			// Unknown keys answer null, except paths starting with /r, which answer true. That
			// covers the DELETE calls for read gifts such as "DELETE /r1".
			return answers.TryGetValue(key, out json) ? json : query.StartsWith("/r") ? "true" : null;
		};
		// The network time URL gets a fixed unixtime JSON, and every other URL gets a 3×3 PNG for
		// the picture loads.
		EngineHost.WebHandler = (url, body) => url == NetworkTime.TimeUrl ? System.Text.Encoding.UTF8.GetBytes("{\"unixtime\":1700000000}") : new Texture2D(3, 3).EncodeToPNG();
		new GameObject("Scene").AddComponent<InitCoroutine>().gameObject.AddComponent<FacebookInitialize>();
		Build<UIMessage>(m =>
		{
			m.DropDownMessageTweener = m.gameObject.AddComponent<TweenAlpha>();
			// The alert, confirm and progress panels each get a UIPanel and start hidden, so Alert
			// reads null until a message opens one.
			foreach (GameObject panel in new[] { m.Alert, m.Conform, m.Progressing })
			{
				panel.AddComponent<UIPanel>();
				panel.SetActive(false);
			}
		});
	}

	static T Build<T>(Action<T> before) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		// Fill runs while the object is inactive, then before lets the test adjust fields. Only
		// the activation after that wakes the component, with everything set.
		Fill(c);
		before(c);
		go.SetActive(true);
		return c;
	}

	/// <summary>
	/// Null unless the alert panel is showing, so an old label text is never read as a current
	/// alert.
	/// </summary>
	static string Alert { get { return UIMessage.Instance.Alert.activeSelf ? UIMessage.Instance.AlertLabel.text : null; } }

	static void Ok()
	{
		UIMessage.Instance.OnAlertOKButtonClicked();
		// The second after OK lets the panel close and any callback or queued alert run.
		EngineHost.Run(1f);
	}

	static void LogIn()
	{
		FacebookInitialize.Enjoy();
		// One second lets the login coroutine and the graph calls it sends finish.
		EngineHost.Run(1f);
	}

	// The friends' scores screen, its row template hidden; the player enables Facebook from it.
	static FacebookScores ScoresScreenLoggedIn()
	{
		FacebookScores screen = Build<FacebookScores>(s =>
		{
			s.Other.SetActive(false);
			s.fbName.enabled = s.fbImage.enabled = false;
			FacebookScore row = s.Other.AddComponent<FacebookScore>();
			Fill(row);
			Fill(row.userImage);
		});
		// The click asks to enable Facebook and OnConform accepts. The two seconds after that let
		// the login and the score query finish and fill the rows.
		screen.btnFacebook.SendMessage("OnClick");
		EngineHost.Run(1f);
		UIMessage.Instance.OnConform();
		EngineHost.Run(2f);
		return screen;
	}

	static FacebookScore[] Rows()
	{
		// Sorting on -y puts the highest row first, so rows[0] is the top of the list.
		return UnityEngine.Object.FindObjectsOfType<FacebookScore>().OrderBy(r => r.transform.localPosition.y * -1).ToArray();
	}

	[Fact]
	public void Facebook_EnableLogInAndListFriendsScores()
	{
		FacebookScores screen = ScoresScreenLoggedIn();

		Assert.True(FacebookInitialize.IsLoggedIn);
		Assert.Equal("Ann", screen.fbName.text);
		Assert.Same(FacebookInitialize.UserImage, screen.fbImage.mainTexture);
		Assert.False(screen.btnFacebook.activeSelf);
		FacebookScore[] rows = Rows();
		// Each score is matched to its user by user_id: Di has 70 and Bo 30, and Cy, who has no
		// score, shows "-".
		Assert.Equal(new[] { "Di 70", "Bo 30", "Cy -" }, rows.Select(r => r.nameLabel.text + " " + r.scoreLabel.text));
		Assert.NotNull(rows[1].userImage.texture.mainTexture);
		Assert.NotNull(FacebookInitialize.Utils.GetFBImage("2"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void ScoreRows_ShowTheirOwnUsersPictureFetchedWhenNotCached_ElseNone()
	{
		// Deleting TEMP means no picture is cached on disk when the screen loads.
		string cache = System.IO.Path.Combine(Application.persistentDataPath, "TEMP");
		if (System.IO.Directory.Exists(cache)) System.IO.Directory.Delete(cache, true);
		ScoresScreenLoggedIn();

		FacebookScore[] rows = Rows();
		Assert.NotNull(rows[1].userImage.texture.mainTexture);
		Assert.NotSame(FacebookInitialize.UserImage, rows[1].userImage.texture.mainTexture);
		// Only Bo, in rows[1], has a pic_square URL, so his row shows a fetched picture that is
		// not the player's. Di, in rows[0], has an empty URL and shows none.
		Assert.Null(rows[0].userImage.texture.mainTexture);
	}

	[Fact]
	public void Login_WithoutInternet_DoesNothing()
	{
		EngineHost.InternetReachability = NetworkReachability.NotReachable;
		FacebookInitialize.Enjoy();

		Assert.Empty(calls);
		Assert.False(FB.IsInitialized);
		Assert.False(FacebookInitialize.IsInited);
	}

	[Fact]
	public void Login_WithoutPublishPermission_AsksOnceMoreThenFails()
	{
		// Without publish_actions the login alerts FB-Permissions. The first OK asks once more,
		// and the second answer still lacks the permission, so permissions are requested twice and
		// the login ends failed with permissible cleared.
		answers["GET /me/permissions"] = "{\"data\":[{\"installed\":1}]}";
		LogIn();
		Assert.Equal("FB-Permissions", Alert);
		Ok();
		Ok();

		Assert.Equal(2, calls.Count(c => c == "GET /me/permissions"));
		Assert.False(FacebookInitialize.permissible);
		Assert.False(FacebookInitialize.IsLoggedIn);
		Assert.False(FacebookInitialize.isInited);
	}

	[Fact]
	public void Login_ThreeFailuresInARow_TurnFacebookOff()
	{
		// With no answer to the permissions call, every attempt fails. IsEnabled turns false after
		// the third failure in a row, and a fourth Initialize sends no graph call at all.
		answers.Remove("GET /me/permissions");
		FacebookInitialize.IsEnabled = true;
		for (int i = 1; i <= 3; i++)
		{
			FacebookInitialize.Initialize();
			Ok();
			Ok();
			Assert.Equal(i < 3, FacebookInitialize.IsEnabled);
		}

		int sent = calls.Count;
		FacebookInitialize.Initialize();
		Assert.Equal(sent, calls.Count);
	}

	[Fact]
	public void Login_AnswerLaterThanTheTimeout_AlertsAndEndsAsFailure()
	{
		string permissions = answers["GET /me/permissions"];
		FB.GraphHandler = (query, method, form) =>
		{
			if (query != "/me/permissions") return null;
			// The handler itself runs 16 s of engine time before answering, so the login's timeout
			// alert shows first and is dismissed. The late answer must not revive the login, and
			// InitFailed reads 1.
			EngineHost.Run(16f);
			Assert.Equal("FacebookLoginTimeout", Alert);
			Ok();
			return permissions;
		};
		LogIn();

		Assert.False(FacebookInitialize.isInited);
		Assert.Null(Alert);
		Assert.Equal(1, xDataPrefs.Get<int>("Facebook", "InitFailed"));
	}

	[Fact]
	public void Login_PlayerWithoutScore_GetsAZeroRow()
	{
		answers["GET /me/scores"] = "{\"data\":[]}";
		answers["POST /me/scores"] = "true";
		LogIn();

		// With an empty score list the login posts a score, expected to be 0, so the player gets a
		// row.
		Assert.Equal("0", forms["POST /me/scores"]["score"]);
	}

	[Fact]
	public void QueryGifts_KeepsTheNewestPerSenderAndDeletesAllRead()
	{
		LogIn();
		// Two requests come from sender 7, and r2 is the newer one. Only r2 is kept, with daily 2,
		// a second receive finds nothing, and both requests are deleted after the single GET.
		answers["GET /me/apprequests"] = "{\"data\":[" +
			"{\"id\":\"r1\",\"from\":{\"id\":\"7\",\"name\":\"Bo\"},\"created_time\":\"2014-05-01T10:00:00+0000\",\"data\":\"{\\\"daily\\\":1}\"}," +
			"{\"id\":\"r2\",\"from\":{\"id\":\"7\",\"name\":\"Bo\"},\"created_time\":\"2014-05-02T10:00:00+0000\",\"data\":\"{\\\"daily\\\":2}\"}]}";
		calls.Clear();
		FacebookInitialize.Gifting.QueryGifts();

		FBGift gift;
		Assert.True(FacebookInitialize.Gifting.ReceiveGiftFromMyFriend("7", out gift));
		Assert.Equal("r2", gift.req_id);
		Assert.Equal(2, gift.data[FBGifts.daily]);
		Assert.False(FacebookInitialize.Gifting.ReceiveGiftFromMyFriend("7", out gift));
		Assert.Equal(new[] { "GET /me/apprequests", "DELETE /r1", "DELETE /r2" }, calls);
	}

	[Fact]
	public void GiftsReadAtLogin_AreDeletedSoTheNextQueryDoesNotGiveThemAgain()
	{
		answers["GET /me/apprequests"] = "{\"data\":[{\"id\":\"r1\",\"from\":{\"id\":\"7\",\"name\":\"Bo\"},\"created_time\":\"2014-05-01T10:00:00+0000\",\"data\":\"{\\\"daily\\\":1}\"}]}";
		LogIn();

		Assert.Contains("DELETE /r1", calls);
	}

	/// <summary>
	/// Each row gives the action, the first call key it must produce, and one form field with its
	/// expected value. Gift uses num 3 in its message text.
	/// </summary>
	[Theory]
	[InlineData(FacebookAction.Action.Share, "POST /me/feed", "link", "http://app.example")]
	[InlineData(FacebookAction.Action.Invite, "POST /dialog/apprequests", "filters", "app_non_users")]
	[InlineData(FacebookAction.Action.Gift, "POST /dialog/apprequests", "message", "A gift for you: 3 daily gifts")]
	[InlineData(FacebookAction.Action.Query, "GET /fql", "q", "SELECT uid, name, pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) AND is_app_user = 1")]
	public void FacebookAction_SendsItsRequest(FacebookAction.Action action, string call, string field, string value)
	{
		LogIn();
		// Clearing after login leaves calls[0] as the button's own request.
		calls.Clear();
		FacebookAction button = new GameObject("button").AddComponent<FacebookAction>();
		button.action = action;
		button.gift = FBGifts.daily;
		button.num = 3;
		button.SendMessage("OnClick");

		Assert.Equal(call, calls[0]);
		Assert.Equal(value, forms[call][field]);
	}

	[Fact]
	public void ShareButton_ShowsTheRewardAndSharesOncePerDay()
	{
		LogIn();
		FacebookShare share = Build<FacebookShare>(s => { s.reward = 5; s.goReward.AddComponent<UILabel>(); s.gameObject.AddComponent<BoxCollider>(); });
		// Half a second lets the button set up and show its reward label.
		EngineHost.Run(0.5f);
		Assert.True(share.goReward.activeSelf);

		share.SendMessage("OnClick");
		Assert.Equal("Shared on your wall.", Alert);
		Ok();
		// A second click on the same day sends no new share, so ShareDT is unchanged and the
		// reward is hidden once shared.
		DateTime first = FacebookInitialize.Utils.ShareDT;
		share.SendMessage("OnClick");
		Ok();

		Assert.Equal(new DateTime(2023, 11, 14), first.Date);
		Assert.Equal(first, FacebookInitialize.Utils.ShareDT);
		Assert.False(share.goReward.activeSelf);
	}

	[Fact]
	public void PostToMyWall_ShowsTheLookedUpTextAndMarksTheDay()
	{
		LogIn();
		FacebookInitialize.Utils.PostToMyWall(0, new byte[] { 1 });

		Assert.Equal("Shared on your wall.", Alert);
		Ok();
		Assert.Equal(new DateTime(2023, 11, 14), FacebookInitialize.Utils.PostDT.Date);
	}

	[Fact]
	public void Login_EndsWhenTheUserInfoFailsOrIsAlreadyLoaded()
	{
		// A failing /me still ends logged in with the progress panel hidden. The next login loads
		// the name, and a third login with the info already loaded also ends without progress
		// showing.
		answers["GET /me"] = "{\"error\":{\"message\":\"down\"}}";
		LogIn();
		Assert.True(FacebookInitialize.IsLoggedIn);
		Assert.False(UIMessage.Instance.Progressing.activeSelf);

		answers["GET /me"] = "{\"id\":\"100000000000001\",\"name\":\"Ann\"}";
		LogIn();
		Assert.Equal("Ann", FacebookInitialize.UserName);
		LogIn();
		Assert.True(FacebookInitialize.IsLoggedIn);
		Assert.False(UIMessage.Instance.Progressing.activeSelf);
	}

	[Fact]
	public void ScoreLists_PairEachScoreWithItsOwnUser_FriendsOnlyInThisApp()
	{
		LogIn();
		// Here the result sets come in the opposite order to the constructor's answer, scores
		// first. Both lists must still pair each score with its user by id, giving Cy 90 and Bo
		// 40.
		answers["GET /fql{}"] = "{\"data\":[{\"fql_result_set\":[{\"user_id\":3,\"value\":90},{\"user_id\":2,\"value\":40}]}," +
			"{\"fql_result_set\":[{\"uid\":2,\"name\":\"Bo\",\"pic_square\":\"\"},{\"uid\":3,\"name\":\"Cy\",\"pic_square\":\"\"}]}]}";
		FacebookInitialize.Utils.GetAllScores(null);
		FacebookInitialize.Utils.GetFriendsScores(null);

		foreach (List<Dictionary<string, object>> scores in new[] { FacebookInitialize.Utils.AllScores, FacebookInitialize.Utils.FriendsScores })
			Assert.Equal(new[] { "Cy 90", "Bo 40" }, scores.Select(s => s["name"] + " " + s["value"]));
		// The sent query limits scores to the player's friends or the player, within this app.
		Assert.Contains("WHERE (user_id IN (SELECT uid2 FROM friend WHERE uid1 = me()) OR user_id = me()) AND app_id = app()", forms["GET /fql{}"]["q"]);
	}

	[Fact]
	public void ShareButton_EnabledBeforeLogIn_SharesOnceLoggedIn()
	{
		// The share button is built before login. After login its click still shares, and its
		// collider stays enabled.
		FacebookShare share = Build<FacebookShare>(s => { s.goReward.AddComponent<UILabel>(); s.gameObject.AddComponent<BoxCollider>(); });
		LogIn();
		share.SendMessage("OnClick");

		Assert.True(share.GetComponent<BoxCollider>().enabled);
		Assert.Equal("Shared on your wall.", Alert);
	}

	[Fact]
	public void PostToMyWall_WithoutPicture_DoesNotBlockLaterPosts()
	{
		LogIn();
		// Without an answer to "POST /me/photos" the first post fails. The second post must still
		// be sent, so two photo calls appear.
		answers.Remove("POST /me/photos");
		FacebookInitialize.Utils.PostToMyWall();
		FacebookInitialize.Utils.PostToMyWall(0, new byte[] { 1 });

		Assert.Equal(2, calls.Count(c => c == "POST /me/photos"));
	}
}
