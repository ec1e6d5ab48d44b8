using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The time from a time server, for once-a-day marks the device clock can't be trusted with.
/// Run asks TimeUrl (through WWW) and remembers the server's offset from the device clock; UtcNow
/// is then the server's time, null until a request has succeeded (reading it starts one, at most
/// once a minute). The answer is read as seconds since 1970, a JSON "unixtime" field, or a date.
/// </summary>
public static class NetworkTime
{
	public static string TimeUrl = "http://worldtimeapi.org/api/timezone/Etc/UTC";
	const double RetrySeconds = 60;

	static TimeSpan? offset;
	static DateTime lastAttempt = DateTime.MinValue;
	static Runner runner;
	static readonly List<Action<DateTime?>> callbacks = new List<Action<DateTime?>>();

	public static DateTime? UtcNow
	{
		get
		{
			if (!offset.HasValue && runner == null && (DateTime.UtcNow - lastAttempt).TotalSeconds >= RetrySeconds)
			{
				Run(null);
			}
			return offset.HasValue ? DateTime.UtcNow + offset.Value : (DateTime?)null;
		}
	}

	/// <summary>
	/// True when the server's day is later than the day of last; false while the time is unknown.
	/// </summary>
	public static bool IsNewDay(DateTime last)
	{
		DateTime? now = UtcNow;
		return now.HasValue && now.Value.Date > last.Date;
	}

	/// <summary>
	/// Asks the server for the time and then calls back with UtcNow (null when it is still unknown).
	/// Calls made while a request is under way wait for it.
	/// </summary>
	public static void Run(Action<DateTime?> callback)
	{
		if (callback != null)
		{
			callbacks.Add(callback);
		}
		if (runner != null)
		{
			return;
		}
		lastAttempt = DateTime.UtcNow;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Finish();
			return;
		}
		var go = new GameObject("NetworkTime");
		UnityEngine.Object.DontDestroyOnLoad(go);
		runner = go.AddComponent<Runner>();
		runner.StartCoroutine(runner.Request(TimeUrl));
	}

	/// <summary>
	/// Forgets the server time and any waiting calls (for tests).
	/// </summary>
	public static void Reset()
	{
		offset = null;
		lastAttempt = DateTime.MinValue;
		callbacks.Clear();
		if (runner != null)
		{
			UnityEngine.Object.Destroy(runner.gameObject);
		}
		runner = null;
	}

	static void Finish()
	{
		var waiting = callbacks.ToArray();
		callbacks.Clear();
		DateTime? now = offset.HasValue ? DateTime.UtcNow + offset.Value : (DateTime?)null;
		foreach (var callback in waiting)
		{
			callback(now);
		}
	}

	static DateTime? Parse(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		text = text.Trim();
		var match = Regex.Match(text, "\"unixtime\"\\s*:\\s*(\\d+)");
		if (match.Success)
		{
			text = match.Groups[1].Value;
		}
		long seconds;
		if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds))
		{
			return DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
		}
		DateTime date;
		if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date))
		{
			return date;
		}
		return null;
	}

	class Runner : MonoBehaviour
	{
		public IEnumerator Request(string url)
		{
			var www = new WWW(url);
			yield return www;
			DateTime? time = string.IsNullOrEmpty(www.error) ? Parse(www.text) : null;
			if (time.HasValue)
			{
				offset = time.Value - DateTime.UtcNow;
			}
			else
			{
				Debug.LogWarning("NetworkTime: no time from " + url + " (" + (www.error ?? "unreadable answer") + ")");
			}
			runner = null;
			Destroy(gameObject);
			Finish();
		}
	}
}
