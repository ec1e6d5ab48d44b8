/*
 * Wraps the Everyplay plugin behind IEveryplay. At construction it uses system memory to decide
 * whether recording can be enabled. Every recording call is gated on
 * GameController.EnableEveryplay and on plugin support. Start and stop events track whether a
 * recording has finished, so the sharing modal opens only afterwards.
 */
using System;
using UnityEngine;

internal class EveryplayImpl : IEveryplay {
#region IEveryplay implementation

	private bool isRecordingFinished = false;
	
	public EveryplayImpl() {
		int memSize = SystemInfo.systemMemorySize;
		// Devices under 150 MB turn Everyplay off globally and return before subscribing to
		// events, so isRecordingFinished stays false.
		if (memSize < 150) {
			CanEnableEveryPlay = false;
			GameController.EnableEveryplay = false;
			return;
		}
		
		// From 150 to 599 MB the plugin runs in low-memory mode; for example, 512 MB takes this
		// branch.
		if (memSize < 600) {
			Everyplay.SetLowMemoryDevice(true);
		}
		
		Everyplay.SetDisableSingleCoreDevices(true);
		Everyplay.RecordingStarted += RecordingStarted;
		Everyplay.RecordingStopped += RecordingStopped;
		CanEnableEveryPlay = true;
	}

	public bool CanEnableEveryPlay {
		get;
		set;
	}

	private void RecordingStopped() {
		isRecordingFinished = true;
	}

	private void RecordingStarted() {
		isRecordingFinished = false;
	}
	
	public void StartRecording()
	{
		if (GameController.EnableEveryplay && IsRecordingSupported) {
			Everyplay.StartRecording();
		}
	}
	
	public void StopRecording()
	{
		if (GameController.EnableEveryplay && IsRecordingSupported) {
			Everyplay.StopRecording();
		}
	}
	
	public void PauseRecording(bool isPause)
	{
		if (GameController.EnableEveryplay && IsRecordingSupported)
		{
			if (isPause)
				Everyplay.PauseRecording();
			else
				Everyplay.ResumeRecording();
		}
	}
	
	public bool IsRecordingSupported
	{
		get { return GameController.EnableEveryplay && Everyplay.IsRecordingSupported(); }
	}
	
	public bool IsSupported
	{
		get { return Everyplay.IsSupported(); }
	}
	
	public void ShowSharingModal ()
	{
		if (GameController.EnableEveryplay)
		{	
			if (IsRecordingSupported)
			{
				// Only RecordingStopped sets this and RecordingStarted clears it, so the modal
				// waits for a completed recording.
				if (isRecordingFinished) {
					Everyplay.ShowSharingModal();
				}
			}
		}
	}

	public void Show (string path=null)
	{
		if (IsSupported)
		{
			if (String.IsNullOrEmpty(path)) {
				Everyplay.Show();
			} else {
				Everyplay.ShowWithPath(path);
			}
		}
	}

	public void SetMetadata (string key, object value)
	{
		if (GameController.EnableEveryplay && IsRecordingSupported) {
			Everyplay.SetMetadata(key, value);
		}
	}

	#endregion
}
