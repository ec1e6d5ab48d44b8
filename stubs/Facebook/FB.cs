// Stand-in for the Facebook SDK's FB (not the real SDK; no server): init completes, login signs in a local user, graph calls and dialogs go to FB.GraphHandler.
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;

public static class FB
{
	// Test hook: (query, method, form) -> JSON answer, or null for a network error.
	// Dialogs come here too, as "/dialog/apprequests" and "/dialog/feed" with their fields in the form.
	public static Func<string, HttpMethod, Dictionary<string, string>, string> GraphHandler;
	public static string StandInUserId = "100000000000001";
	public static string AppId = "100000000000000";

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static string AccessToken { get; private set; }

	// Test hook: back to not initialised, signed out, no handler.
	public static void StandInReset()
	{
		Logout();
		IsInitialized = false;
		GraphHandler = null;
	}

	// Callbacks run at once, inside the call (synchronous).
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse = null)
	{
		Debug.Log("[FB stand-in] Init");
		IsInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("[FB stand-in] Login: " + scope);
		FBResult result;
		if (!IsInitialized)
		{
			result = new FBResult(null, "FB.Init has not been called");
		}
		else
		{
			IsLoggedIn = true;
			UserId = StandInUserId;
			AccessToken = "stand-in-token-" + StandInUserId;
			result = new FBResult(string.Format("{{\"is_logged_in\":true,\"user_id\":\"{0}\",\"access_token\":\"{1}\"}}", UserId, AccessToken));
		}
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void Logout()
	{
		Debug.Log("[FB stand-in] Logout");
		IsLoggedIn = false;
		UserId = "";
		AccessToken = "";
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		Send(query, method, formData, callback);
	}

	// The form's fields are not handed on (the handler gets a null form).
	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		Send(query, method, null, callback);
	}

	public static void AppRequest(string message, string[] to, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form["message"] = message;
		form["to"] = to == null ? "" : string.Join(",", to);
		form["filters"] = filters;
		form["exclude_ids"] = excludeIds == null ? "" : string.Join(",", excludeIds);
		form["max_recipients"] = maxRecipients.HasValue ? maxRecipients.Value.ToString() : "";
		form["data"] = data;
		form["title"] = title;
		Send("/dialog/apprequests", HttpMethod.POST, form, callback);
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		form["to"] = toId;
		form["link"] = link;
		form["name"] = linkName;
		form["caption"] = linkCaption;
		form["description"] = linkDescription;
		form["picture"] = picture;
		form["source"] = mediaSource;
		form["ref"] = reference;
		Send("/dialog/feed", HttpMethod.POST, form, callback);
	}

	static void Send(string query, HttpMethod method, Dictionary<string, string> form, FacebookDelegate callback)
	{
		Debug.Log(string.Format("[FB stand-in] {0} {1}", method, query));
		string json = GraphHandler == null ? null : GraphHandler(query, method, form);
		FBResult result = json == null ? new FBResult(null, "network error") : new FBResult(json);
		if (callback != null)
		{
			callback(result);
		}
	}
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }

	public override string ToString()
	{
		return Error != null ? "error: " + Error : Text;
	}
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
}
