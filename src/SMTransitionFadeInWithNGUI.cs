/*
 * Fades an NGUI panel during a scene transition: Process turns elapsed time into smoothed
 * progress, reversed while entering, and LateUpdate copies it to the panel's alpha.
 */
using UnityEngine;

public class SMTransitionFadeInWithNGUI : SMTransition
{
	[SerializeField]
	private UIPanel panel;

	public float duration = 1.0f;

	private float progress;
	
	protected override bool Process(float elapsedTime)
	{
		float e = elapsedTime;
		
		if (state == SMTransitionState.In)
		{
			e = duration - e;
		}
		
		progress = SMTransitionUtils.SmoothProgress(0, duration, e);
		return elapsedTime < duration;
	}

	private void LateUpdate()
	{
		panel.alpha = progress;
	}
}
