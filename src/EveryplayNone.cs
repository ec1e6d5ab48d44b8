/*
 * Implements IEveryplay with no effect: every action does nothing, both support queries report
 * false, and CanEnableEveryPlay always reads false and ignores writes.
 */
using UnityEngine;

public class EveryplayNone : IEveryplay {
	#region IEveryplay implementation

	public EveryplayNone() {

	}

	public bool CanEnableEveryPlay {
		get { return false; }
		set { }
	}

	public void StartRecording()
	{
	}
	
	public void StopRecording()
	{
	}
	
	public void PauseRecording(bool isPause)
	{
	}
	
	public bool IsRecordingSupported
	{
		get { return false; }
	}
	
	public bool IsSupported
	{
		get { return false; }
	}
	
	public void ShowSharingModal ()
	{
	}
	
	
	public void Show (string path=null)
	{
		
	}
	
	public void SetMetadata (string key, object value)
	{
	}

	#endregion

}
