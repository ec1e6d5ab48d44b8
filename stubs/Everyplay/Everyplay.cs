// Stand-in for the Everyplay SDK (no recording, no server): logs each call and keeps the recording state.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	// Test hooks: what the device reports.
	public static bool StandInSupported = true;
	public static bool StandInRecordingSupported = true;
	// The metadata set, for tests to read.
	public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();
	// What was opened, for tests to read: "sharing" for the sharing modal, else the path shown ("" for none).
	public static readonly List<string> StandInShown = new List<string>();

	// Public delegate fields: raised by StartRecording/StopRecording, or by a test.
	public static Action RecordingStarted;
	public static Action RecordingStopped;

	static bool recording;
	static bool paused;

	// Test hook: the device able again, nothing recorded, set or shown, no listeners.
	public static void StandInReset()
	{
		StandInSupported = StandInRecordingSupported = true;
		Metadata.Clear();
		StandInShown.Clear();
		RecordingStarted = RecordingStopped = null;
		recording = paused = false;
	}

	static void Log(string text)
	{
		Debug.Log("[Everyplay stand-in] " + text);
	}

	public static bool IsSupported()
	{
		return StandInSupported;
	}

	public static bool IsRecordingSupported()
	{
		return StandInSupported && StandInRecordingSupported;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static bool IsPaused()
	{
		return paused;
	}

	public static void SetLowMemoryDevice(bool state)
	{
		Log("SetLowMemoryDevice " + state);
	}

	public static void SetDisableSingleCoreDevices(bool state)
	{
		Log("SetDisableSingleCoreDevices " + state);
	}

	public static void StartRecording()
	{
		Log("StartRecording");
		if (!IsRecordingSupported() || recording)
		{
			return;
		}
		recording = true;
		paused = false;
		if (RecordingStarted != null)
		{
			RecordingStarted();
		}
	}

	public static void StopRecording()
	{
		Log("StopRecording");
		if (!recording)
		{
			return;
		}
		recording = false;
		paused = false;
		if (RecordingStopped != null)
		{
			RecordingStopped();
		}
	}

	public static void PauseRecording()
	{
		Log("PauseRecording");
		paused = recording;
	}

	public static void ResumeRecording()
	{
		Log("ResumeRecording");
		paused = false;
	}

	public static void SetMetadata(string key, object val)
	{
		Log(string.Format("SetMetadata {0}={1}", key, val));
		Metadata[key] = val;
	}

	public static void Show()
	{
		Log("Show");
		StandInShown.Add("");
	}

	public static void ShowWithPath(string path)
	{
		Log("ShowWithPath " + path);
		StandInShown.Add(path);
	}

	public static void ShowSharingModal()
	{
		Log("ShowSharingModal");
		StandInShown.Add("sharing");
	}
}
