/*
 * Shows a "-N" popup whenever stamina drops. It listens to StaminaManager's static change event
 * from Awake until OnDestroy and starts hidden. On a drop it activates itself and restarts every
 * child tweener from the beginning. Rises in stamina are ignored.
 */
using UnityEngine;

public class CostStaminaEvent : MonoBehaviour
{
    public UILabel StaminaCostLabel;

    private UITweener[] tweeners;
    private GameObject GameObject;

    private void Awake()
    {
        GameObject = gameObject;
        // Passing true also finds tweeners on inactive children, which matters because the object
        // is hidden right after this.
        tweeners = GetComponentsInChildren<UITweener>(true);
        DeActive();
        StaminaManager.OnStaminaChangeEvent += OnStaminaChange;
    }

    private void OnDestroy()
    {
        StaminaManager.OnStaminaChangeEvent -= OnStaminaChange;
    }

    private void OnStaminaChange(int before, int after)
    {
        if (before > after)
        {
            // For example, before 10 and after 7 shows "-3".
            StaminaCostLabel.text = string.Format("-{0}", (before - after));
            GameObject.SetActive(true);
            for (int i = tweeners.Length - 1; i >= 0; i--)
            {
                tweeners[i].ResetToBeginning();
                tweeners[i].PlayForward();
            }
        }
    }

    public void DeActive()
    {
        GameObject.SetActive(false);
    }
}
