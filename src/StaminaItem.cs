using UnityEngine;

public class StaminaItem : MonoBehaviour
{
    public UILabel PriceLabel;

    void Start()
    {
        // The diamond price of a refill, as ShowPurchaseStamina charges it.
        PriceLabel.text = StaminaManager.STAMINE_DIAMOND_PRICE.ToString();
    }

    void OnClick()
    {
        StaminaManager.Instance.ShowPurchaseStamina();
    }
}
