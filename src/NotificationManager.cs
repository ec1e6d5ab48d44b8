using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Local notifications. No device here: each one asked for is logged and kept in Scheduled; coming
/// back to the game clears them, as a device drops a game's pending notices when it opens.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	public class Notification
	{
		public string Message;
		public DateTime Time;
		public bool RepeatDaily;
	}

	public static NotificationManager Instance
	{
		get { return Singleton<NotificationManager>.Instance; }
	}

	public readonly List<Notification> Scheduled = new List<Notification>();

	public void NotificationMessage(string message, DateTime time, bool repeatDaily)
	{
		Debug.Log(string.Format("Notification at {0:yyyy-MM-dd HH:mm:ss}{1}: {2}", time, repeatDaily ? " (daily)" : "", message));
		Scheduled.Add(new Notification { Message = message, Time = time, RepeatDaily = repeatDaily });
	}

	public void CancelAll()
	{
		Scheduled.Clear();
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused)
		{
			CancelAll();
		}
	}
}
