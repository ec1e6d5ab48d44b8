using System;
using UnityEngine;

/// <summary>
/// Counts the number on its object's UILabel from from to to, written with numberFormat.
/// </summary>
public class TweenLong : UITweener
{
	public long from;
	public long to;
	public string numberFormat = "{0}";

	UILabel mLabel;
	long mValue;

	public UILabel label
	{
		get
		{
			if (mLabel == null)
			{
				mLabel = GetComponent<UILabel>();
				if (mLabel == null)
				{
					mLabel = GetComponentInChildren<UILabel>();
				}
			}
			return mLabel;
		}
	}

	public long value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label != null)
			{
				label.text = string.Format(numberFormat, mValue);
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (long)Math.Round((to - from) * (double)factor);
	}

	/// <summary>
	/// Counts from the shown number to value; a duration of 0 shows it at once. A format given
	/// replaces the tween's numberFormat.
	/// </summary>
	public static TweenLong Begin(GameObject go, float duration, long value, string numberFormat = null)
	{
		TweenLong comp = UITweener.Begin<TweenLong>(go, duration);
		if (numberFormat != null)
		{
			comp.numberFormat = numberFormat;
		}
		comp.from = comp.value;
		comp.to = value;
		return UITweener.Finish(comp, duration);
	}
}
