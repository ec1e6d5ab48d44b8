using System;
using UnityEngine;

/// <summary>
/// Local notifications. No device here: each one asked for is logged.
/// </summary>
public class NotificationManager : MonoBehaviour
{
	public static NotificationManager Instance
	{
		get { return Singleton<NotificationManager>.Instance; }
	}

	public void NotificationMessage(string message, DateTime time, bool repeatDaily)
	{
		Debug.Log(string.Format("Notification at {0:yyyy-MM-dd HH:mm:ss}{1}: {2}", time, repeatDaily ? " (daily)" : "", message));
	}
}
