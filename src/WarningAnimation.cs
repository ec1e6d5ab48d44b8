/*
 * Starts a looping tween on Show and plays it once in reverse on End; isShowing makes repeated
 * calls do nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UITweener))]
public class WarningAnimation : MonoBehaviour
{
    bool isShowing;

	UITweener tweener;

	public UITweener Tweener
	{
		get
		{
			if (tweener == null)
            {
                // Takes the first UITweener found on this object or its children, inactive ones
                // included, and caches it.
                tweener = GetComponentsInChildren<UITweener>(true)[0];
            }

			return tweener;
		}
	}

    public void Show()
    {
        if (!isShowing)
        {
            Tweener.style = UITweener.Style.Loop;
            Tweener.PlayForward();

            isShowing = true;
        }
    }

    public void End()
    {
        if (isShowing)
        {
            Tweener.style = UITweener.Style.Once;
            Tweener.PlayReverse();

            isShowing = false;
        }
    }
}
