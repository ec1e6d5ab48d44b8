// Replacement for the scene-manager add-on's transitions: SMTransition runs Out, Hold (the level loads) and In over frames.
using System.Collections;
using UnityEngine;

public enum SMTransitionState
{
	Out,
	Hold,
	In
}

public abstract class SMTransition : MonoBehaviour
{
	// The scene to load.
	public string screenId;
	protected SMTransitionState state = SMTransitionState.Out;

	// Out covers the old scene, Hold loads the new one, In uncovers it; then the object is destroyed.
	// Sends SMOnTransitionOut as Out starts and SMOnTransitionIn as In starts.
	IEnumerator Start()
	{
		DontDestroyOnLoad(gameObject);
		state = SMTransitionState.Out;
		Prepare();
		SendMessage("SMOnTransitionOut", SendMessageOptions.DontRequireReceiver);
		float elapsed = 0;
		while (Process(elapsed))
		{
			yield return null;
			elapsed += Time.deltaTime;
		}
		state = SMTransitionState.Hold;
		Prepare();
		IEnumerator loading = DoLoadLevel();
		while (loading.MoveNext())
		{
			yield return loading.Current;
		}
		state = SMTransitionState.In;
		Prepare();
		SendMessage("SMOnTransitionIn", SendMessageOptions.DontRequireReceiver);
		elapsed = 0;
		while (Process(elapsed))
		{
			yield return null;
			elapsed += Time.deltaTime;
		}
		Destroy(gameObject);
	}

	// Called as each state starts.
	protected virtual void Prepare()
	{
	}

	// Called each frame of Out and In with the time since the state started; false ends the state.
	protected abstract bool Process(float elapsedTime);

	protected virtual IEnumerator DoLoadLevel()
	{
		yield return LoadLevel();
	}

	// The AsyncOperation of the load.
	protected virtual YieldInstruction LoadLevel()
	{
		return Application.LoadLevelAsync(screenId);
	}
}

// Blinds: Out and In each last duration seconds; with no overlay texture here, nothing is drawn.
public class SMBlindsTransition : SMTransition
{
	public float duration = 1.0f;

	protected override bool Process(float elapsedTime)
	{
		return elapsedTime < duration;
	}

	public virtual void OnGUI()
	{
	}
}
