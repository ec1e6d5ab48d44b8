// Replacement for NGUI's tweens and typewriter (UITweener, TweenAlpha, TweenPosition, TweenRotation, TypewriterEffect): they run over frames.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tweens. While enabled it moves its factor by the unscaled frame time / duration each
/// Update after delay; a play of style Once ends at 1 (forward) or 0 (reverse): the tween disables
/// itself and runs onFinished once, with UITweener.current set (one-shot entries are dropped).
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop }

	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;
	List<EventDelegate> mTemp;
	Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * (mAmountPerDelta < 0f ? -1f : 1f);
			}
			return mAmountPerDelta;
		}
	}

	protected virtual void Start()
	{
		Update();
	}

	void OnDisable()
	{
		mStarted = false;
	}

	protected void Update()
	{
		float delta = Time.unscaledDeltaTime;
		float time = Time.unscaledTime;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
		{
			return;
		}
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			if (duration == 0f || (mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
			{
				enabled = false;
			}
			if (current == null)
			{
				current = this;
				try
				{
					mTemp = onFinished;
					onFinished = new List<EventDelegate>();
					EventDelegate.Execute(mTemp);
					for (int i = 0; i < mTemp.Count; ++i)
					{
						EventDelegate ed = mTemp[i];
						if (ed != null && !ed.oneShot)
						{
							EventDelegate.Add(onFinished, ed, ed.oneShot);
						}
					}
					mTemp = null;
				}
				finally
				{
					mTemp = null;
					current = null;
				}
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}

	/// <summary>Removes it also from the list running right now, so it is not added back.</summary>
	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null)
		{
			onFinished.Remove(del);
		}
		if (mTemp != null)
		{
			mTemp.Remove(del);
		}
	}

	/// <summary>Applies the tween at the factor (0 = from, 1 = to), linearly.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Plays on from the current factor in that direction.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
		{
			mAmountPerDelta = -mAmountPerDelta;
		}
		enabled = true;
		Update();
	}

	/// <summary>Back to the start of the current direction (from, or to when reversed), delay again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets (or adds) the tween of type T on go and starts it forward from 0 over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	/// <summary>Ends a tween begun over 0 s at once, with no onFinished; each Begin calls it once from and to are set.</summary>
	public static T Finish<T>(T comp, float duration) where T : UITweener
	{
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}

/// <summary>Fades the UIWidget or UIPanel (UIRect) on the object, or in a child; value is its alpha.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	bool mCached;
	UIRect mRect;
	float mAlpha = 1f;

	void Cache()
	{
		mCached = true;
		mRect = GetComponent<UIRect>();
		if (mRect == null)
		{
			mRect = GetComponentInChildren<UIRect>();
		}
	}

	public float value
	{
		get
		{
			if (!mCached) Cache();
			return mRect != null ? mRect.alpha : mAlpha;
		}
		set
		{
			if (!mCached) Cache();
			if (mRect != null)
			{
				mRect.alpha = value;
			}
			else
			{
				mAlpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Fades from the current alpha to alpha; a duration of 0 sets it at once, with no onFinished.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return Finish(comp, duration);
	}
}

/// <summary>Moves the transform's local position from from to to.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return cachedTransform.localPosition; }
		set { cachedTransform.localPosition = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.value;
		comp.to = pos;
		return Finish(comp, duration);
	}
}

/// <summary>Turns the transform's local rotation between the Euler angles from and to.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value
	{
		get { return cachedTransform.localRotation; }
		set { cachedTransform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(new Vector3(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor), Mathf.Lerp(from.z, to.z, factor)));
	}
}

/// <summary>
/// Reveals the UILabel's text on the object a character at a time (20 a second, unscaled time);
/// colour tags such as [FF0000] and [-] appear whole. When all is shown, onFinished runs once.
/// It starts on enable and on ResetToBeginning; Finish shows all now.
/// </summary>
public class TypewriterEffect : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel mLabel;
	string mFullText = "";
	int mCurrentOffset;
	float mNextChar;
	bool mReset = true;
	bool mActive;

	void OnEnable()
	{
		mReset = true;
		mActive = true;
	}

	/// <summary>Starts over from the label's text on the next frame (a show that enables it right after keeps that text).</summary>
	public void ResetToBeginning()
	{
		mReset = true;
		mActive = true;
		mNextChar = 0f;
		mCurrentOffset = 0;
	}

	public void Finish()
	{
		if (!mActive)
		{
			return;
		}
		mActive = false;
		if (!mReset && mLabel != null)
		{
			mCurrentOffset = mFullText.Length;
			mLabel.text = mFullText;
		}
		EventDelegate.Execute(onFinished);
	}

	void Update()
	{
		if (!mActive)
		{
			return;
		}
		if (mReset)
		{
			mCurrentOffset = 0;
			mReset = false;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel != null ? mLabel.text : "";
			mNextChar = Time.unscaledTime;
		}
		if (mLabel == null)
		{
			Finish();
			return;
		}
		float time = Time.unscaledTime;
		mCurrentOffset = SkipTags(mFullText, mCurrentOffset);
		while (mCurrentOffset < mFullText.Length && mNextChar <= time)
		{
			mCurrentOffset = SkipTags(mFullText, mCurrentOffset + 1);
			mNextChar += 1f / 20f;
		}
		mLabel.text = mFullText.Substring(0, mCurrentOffset);
		if (mCurrentOffset >= mFullText.Length)
		{
			Finish();
		}
	}

	/// <summary>The offset past any colour or style tags ([FF0000], [-], [b] ...) that start at offset.</summary>
	static int SkipTags(string text, int offset)
	{
		while (offset < text.Length && text[offset] == '[')
		{
			int end = text.IndexOf(']', offset);
			if (end < 0)
			{
				break;
			}
			string tag = text.Substring(offset + 1, end - offset - 1).TrimStart('/');
			bool hex = tag.Length == 6 || tag.Length == 8;
			foreach (char ch in tag)
			{
				hex &= System.Uri.IsHexDigit(ch);
			}
			if (!hex && tag != "-" && tag != "b" && tag != "i" && tag != "u" && tag != "s")
			{
				break;
			}
			offset = end + 1;
		}
		return offset;
	}
}
