/*
 * Static helpers mapping time to clamped, optionally eased 0-1 progress, and fractions to pixel
 * sizes.
 */
using UnityEngine;

public class SMTransitionUtils{
	
	public static float SmoothProgress(float startOffset, float duration, float time){
		return Mathf.SmoothStep(0, 1, Progress (startOffset, duration, time));
	}
	
	public static float Progress(float startOffset, float duration, float time){
		return Mathf.Clamp(time - startOffset,0,duration) / duration;
	}
	
	public static int ToAbsoluteSize(float value, int maxSize){
		// A value of 0.25 with maxSize 800 gives 200.
		if ( value <= 1 )
			value = (maxSize * value);
		return (int)Mathf.Clamp(Mathf.Floor(value),0,maxSize);
	}
}
