using UnityEngine;

public class TweenAlphaCompletedDeactive : MonoBehaviour 
{
    private GameObject GameObject;

    void Awake()
    {
        GameObject = gameObject;
        // Starts hidden; it only shows once something else activates it.
        GameObject.SetActive(false);
    }

    public void OnTweenCompleted()
    {
        TweenAlpha tween = UITweener.current as TweenAlpha;
        // Only a tween that ends fully transparent hides the object, so a fade-in leaves it
        // visible.
        if (tween.value == 0)
        {
            GameObject.SetActive(false);
        }
    }
}
