/// <summary>
/// The one entry to recording: EveryplayImpl when it finds the device able (CanEnableEveryPlay),
/// else EveryplayNone, chosen on first use.
/// </summary>
public static class EveryplayManager
{
	static IEveryplay instance;

	/// <summary>
	/// Set to null to choose again on next use.
	/// </summary>
	public static IEveryplay Instance
	{
		get
		{
			if (instance == null)
			{
				var impl = new EveryplayImpl();
				instance = impl.CanEnableEveryPlay ? (IEveryplay)impl : new EveryplayNone();
			}
			return instance;
		}
		set { instance = value; }
	}

	public static bool CanEnableEveryPlay
	{
		get { return Instance.CanEnableEveryPlay; }
	}

	public static void StartRecording()
	{
		Instance.StartRecording();
	}

	public static void StopRecording()
	{
		Instance.StopRecording();
	}

	public static void PauseRecording(bool isPause)
	{
		Instance.PauseRecording(isPause);
	}

	public static void ShowSharingModal()
	{
		Instance.ShowSharingModal();
	}

	public static void Show(string path)
	{
		Instance.Show(path);
	}

	public static void SetMetadata(string key, object value)
	{
		Instance.SetMetadata(key, value);
	}
}
