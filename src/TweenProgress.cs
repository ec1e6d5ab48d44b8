using UnityEngine;

/// <summary>
/// Moves the value of its object's progress bar (UISlider) from from to to.
/// </summary>
public class TweenProgress : UITweener
{
	public float from;
	public float to = 1f;

	UIProgressBar mBar;
	bool mCached;
	float mValue;

	public float value
	{
		get
		{
			Cache();
			return mBar != null ? mBar.value : mValue;
		}
		set
		{
			Cache();
			mValue = value;
			if (mBar != null)
			{
				mBar.value = value;
			}
		}
	}

	void Cache()
	{
		if (!mCached)
		{
			mCached = true;
			mBar = GetComponent<UIProgressBar>();
			if (mBar == null)
			{
				mBar = GetComponentInChildren<UIProgressBar>();
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	public void SetStartToCurrentValue()
	{
		from = value;
	}

	/// <summary>
	/// Moves from the current value to value; a duration of 0 sets it at once.
	/// </summary>
	public static TweenProgress Begin(GameObject go, float duration, float value)
	{
		TweenProgress comp = UITweener.Begin<TweenProgress>(go, duration);
		comp.from = comp.value;
		comp.to = value;
		return UITweener.Finish(comp, duration);
	}
}
