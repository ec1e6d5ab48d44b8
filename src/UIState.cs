using Lanbenex;
using UnityEngine;

/// <summary>
/// A screen of UIController. It shows its panel as it begins (active, alpha from 0 to 1, then
/// OnAnimationCompleted) and hides it as it ends (alpha back to 0, then inactive).
/// </summary>
public class UIState : MonoState<UIController>
{
	public float animationDuration = 0.3f;

	// True once the fade is set up: a flag, not a TweenAlpha field that filling a screen's fields would point elsewhere.
	bool mTweenReady;

	protected GameObject _gameObject
	{
		get { return gameObject; }
	}

	/// <summary>
	/// The panel's fade: the scene's TweenAlpha on this object, else one made disabled.
	/// </summary>
	protected TweenAlpha tweenAlpah
	{
		get
		{
			TweenAlpha tween = GetComponent<TweenAlpha>();
			if (!mTweenReady)
			{
				mTweenReady = true;
				if (tween == null)
				{
					tween = TweenAlpha.Begin(_gameObject, animationDuration, 1f);
					tween.enabled = false;
				}
				tween.from = 0f;
				tween.to = 1f;
				EventDelegate.Set(tween.onFinished, OnTweenFinished);
			}
			return tween;
		}
	}

	public override void begin()
	{
		base.begin();
		BeginAnimation();
	}

	public override void update(float deltaTime)
	{
	}

	public override void end()
	{
		base.end();
		EndAnimation();
	}

	protected virtual void BeginAnimation()
	{
		_gameObject.SetActive(true);
		tweenAlpah.PlayForward();
	}

	protected virtual void EndAnimation()
	{
		if (_gameObject.activeInHierarchy)
		{
			tweenAlpah.PlayReverse();
		}
		else
		{
			_gameObject.SetActive(false);
		}
	}

	protected virtual void OnAnimationCompleted()
	{
	}

	void OnTweenFinished()
	{
		if (isActived)
		{
			OnAnimationCompleted();
		}
		else
		{
			_gameObject.SetActive(false);
		}
	}
}
