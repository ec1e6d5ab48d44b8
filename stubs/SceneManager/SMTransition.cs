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

// Blinds: horizontal stripes of the overlay texture close during Out and open during In.
public class SMBlindsTransition : SMTransition
{
	public float duration = 1.0f;
	public int blinds = 8;
	public Texture overlayTexture;
	protected float progress;

	protected override bool Process(float elapsedTime)
	{
		float t = state == SMTransitionState.In ? duration - elapsedTime : elapsedTime;
		progress = Mathf.SmoothStep(0, 1, Mathf.Clamp01(t / duration));
		return elapsedTime < duration;
	}

	protected override void Prepare()
	{
		if (state == SMTransitionState.Hold)
		{
			progress = 1;
		}
	}

	public virtual void OnGUI()
	{
		if (overlayTexture == null || blinds <= 0)
		{
			return;
		}
		GUI.depth = 0;
		float band = (float)Screen.height / blinds;
		for (int i = 0; i < blinds; i++)
		{
			GUI.DrawTexture(new Rect(0, i * band, Screen.width, band * progress), overlayTexture);
		}
	}
}
