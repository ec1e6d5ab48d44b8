using UnityEngine;

public class StaminaItem : MonoBehaviour
{
    public UILabel PriceLabel;

    void Start()
    {
        // The price shown is the constant 200; nothing here reads it from the purchase flow.
        PriceLabel.text = 200.ToString();
    }

    void OnClick()
    {
        StaminaManager.Instance.ShowPurchaseStamina();
    }
}
