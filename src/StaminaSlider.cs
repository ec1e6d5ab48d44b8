/*
 * Shows the stamina count and refill progress from StaminaManager through two tweens. On enable it
 * sets both values directly, subscribes to stamina changes, and starts a coroutine that
 * re-animates progress every sliderUpdateSpan seconds. Disabling stops the coroutine and
 * unsubscribes. Resuming from a pause sets both values again at once. A change event sets the
 * count and animates progress from its current value to the manager's new value.
 */
using UnityEngine;
using System.Collections;

public class StaminaSlider : MonoBehaviour 
{
    [SerializeField]
    private TweenLong stamineCountTween;

    [SerializeField]
    private TweenProgress stamineProgressTween;

    private float sliderUpdateSpan = 12f;

    void Awake()
    {
        // Setting enabled to false first stops OnEnable from running with a missing tween before
        // Unity's deferred Destroy removes the component.
        if (stamineCountTween == null || stamineProgressTween == null)
        {
            enabled = false;
            GameObject.Destroy(this);
        }
    }

    void OnEnable()
    {
        stamineCountTween.value = StaminaManager.Instance.Stamina;
        stamineProgressTween.value = StaminaManager.Instance.Progress;
        StartCoroutine("DoUpdate");
        StaminaManager.OnStaminaChangeEvent += OnStaminaChange;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            stamineCountTween.value = StaminaManager.Instance.Stamina;
            stamineProgressTween.value = StaminaManager.Instance.Progress;
        }
    }

    void OnStaminaChange(int before, int after)
    {
        if (enabled == false) return;

        stamineCountTween.value = after;

        stamineProgressTween.SetStartToCurrentValue();
        stamineProgressTween.to = StaminaManager.Instance.Progress;
        stamineProgressTween.ResetToBeginning();
        stamineProgressTween.Play(true);
    }

    void OnDisable()
    {
        StopCoroutine("DoUpdate");
        StaminaManager.OnStaminaChangeEvent -= OnStaminaChange;
    }

    private IEnumerator DoUpdate()
    {
        while (enabled)
        {
            stamineProgressTween.SetStartToCurrentValue();
            stamineProgressTween.to = StaminaManager.Instance.Progress;
            stamineProgressTween.ResetToBeginning();
            stamineProgressTween.Play(true);
            yield return new WaitForSeconds(sliderUpdateSpan);
        }
    }
}
