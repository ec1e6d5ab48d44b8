/*
 * Hides its object on Awake. When an alpha tween finishes at zero it hides the object again, so a
 * fade-out leaves it inactive while a fade-in leaves it shown.
 */
using UnityEngine;

public class TweenAlphaCompletedDeactive : MonoBehaviour 
{
    private GameObject cachedGameObject;

    void Awake()
    {
        cachedGameObject = gameObject;
        cachedGameObject.SetActive(false);
    }

    public void OnTweenCompleted()
    {
        TweenAlpha tween = UITweener.current as TweenAlpha;
        if (tween.value == 0)
        {
            cachedGameObject.SetActive(false);
        }
    }
}
