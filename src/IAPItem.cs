/*
 * A shop entry whose Info setter copies the SKU's price and description into labels. A click
 * starts a purchase, and the progress indicator appears only if Purchase returns true.
 */
using UnityEngine;

using IAP;

public class IAPItem : IAPItemBase
{
	#region Variables

	public UILabel PriceLabel;

	public UILabel DescriptionLabel;

	#endregion

	#region Properties

	public override IAPInfo Info
	{
		get
		{
			return base.Info;
		}
		set
		{
			base.Info = value;

			// Either label may be unassigned, so each one is checked before it is written.
			if (PriceLabel)
				PriceLabel.text = value.Details.Price;
			if (DescriptionLabel)
				DescriptionLabel.text = value.Details.Description;
		}
	}

	#endregion

	#region MonoBehaviour

	protected override void Awake()
	{
        base.Awake();
	}

    #endregion

    #region Callback

    void OnClick()
    {
        if (Purchase())
            UIMessage.ShowProgressing();
    }

    #endregion
}
