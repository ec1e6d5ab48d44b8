/// <summary>
/// The recording service as the game uses it: EveryplayImpl over the SDK, EveryplayNone where the
/// device can't record.
/// </summary>
public interface IEveryplay
{
	bool CanEnableEveryPlay { get; }
	void StartRecording();
	void StopRecording();
	void PauseRecording(bool isPause);
	void ShowSharingModal();
	void Show(string path);
	void SetMetadata(string key, object value);
}
