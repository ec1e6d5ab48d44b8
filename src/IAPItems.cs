/*
 * A shop list that handles store callbacks. Each purchase outcome is logged to Flurry with the
 * item title. Successful purchases show an alert and then grant the item, while restored
 * transactions are granted right away. The grid is laid out again after an inventory query and
 * after each grant. A grant either sets a GameController flag and hides the item, or adds
 * diamonds; sale packs are also marked sold out.
 */
using System.Collections.Generic;

using UnityEngine;

using IAP;

public class IAPItems : IAPItemsBase
{
	#region Variables

	public UIGrid iapGrid;
    public UIScrollView scrollView;

	#endregion

	#region MonoBehaviour

	protected override void Awake()
	{
		base.Awake();
	}

    protected override void OnDestory()
    {
        base.OnDestory();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

	#endregion

    #region Restore callback

    protected override void QueryInventoryFinished(bool success, string error)
	{
		RePosition();
    }

    protected override void PurchaseFinished(bool success, int code, string error, IAPItemBase item)
	{        
        // Every outcome clears the progress indicator that IAPItem showed on click.
        UIMessage.HideProgressing();

        if (success)
        {
			string eventName = "IAP Succeed";

			var eventParams = new Dictionary<string, string>();
			eventParams.Add("IAP Name", item.Info.Details.Title);

			Flurry.logEvent(eventName, eventParams);

            var msg = string.Format(Localization.Get("IAPPurcahseSucceed"), item.Info.Details.Title);

            // The grant is deferred to the alert callback, so it runs only when ShowAlert invokes
            // that callback.
            UIMessage.ShowAlert(msg, () =>
            {
                OnPurchased(item);
            }, true);
        }
		else if (code == -10000)
		{
			// This code is handled as a cancellation: it is logged, but no alert is shown.
			string eventName = "IAP Cancel";

			var eventParams = new Dictionary<string, string>();
			eventParams.Add("IAP Name", item.Info.Details.Title);

			Flurry.logEvent(eventName, eventParams);
		}
		else
        {
			// Other failures also log the error code and message.
			string eventName = "IAP Failed";

			var eventParams = new Dictionary<string, string>();
			eventParams.Add("IAP Name", item.Info.Details.Title);
            eventParams.Add("Error Code", code.ToString());
            eventParams.Add("Error Msg", error);

			Flurry.logEvent(eventName, eventParams);

            UIMessage.ShowAlert("IAPPurchaseFailed", null, false);
        }
    }

    protected override void RestoreFinished(bool success, string error)
    {
        UIMessage.HideProgressing();
        UIMessage.ShowDropDownMessage(success ? "msg-restore-succeed" : "msg-restore-failed", null, false);
    }

    protected override void TransactionRestored(IAPItemBase item)
    {
        // Restored items get the same grant as new purchases, but without an alert.
        OnPurchased(item);
    }

    void OnPurchased(IAPItemBase item)
    {
        if (item.SKU == IAPSKU.DoubleCoins)
        {
            GameController.DoubleCoins = true;

            item.gameObject.SetActive(false);
        }
        else if (item.SKU == IAPSKU.RemoveAds)
        {
            GameController.RemoveAds = true;
            
            item.gameObject.SetActive(false);
        }
        else // just plus diamond
        {
            // The diamond count is the number taken from the item title. While SaleAddition.IsPaid
            // is false it is doubled, so an extracted 100 grants 200 the first time and 100 after
            // that.
            var diamond = Utils.GetNumbricInString(item.Info.Details.Title) * (SaleAddition.IsPaid ? 1 : 2);

            GameController.PlusOrMinusPlayerDiamond(diamond);
            
            SaleAddition.IsPaid = true;
        }

        // Sale packs first go through the diamond branch and are then marked sold out.
        if (item.SKU == IAPSKU.SaleAWPPack) SaleAddition.AWPPack = SaleAddition.SoldOut;
        if (item.SKU == IAPSKU.SaleNewPack) SaleAddition.NewPack = SaleAddition.SoldOut;
        if (item.SKU == IAPSKU.SaleEpicPack) SaleAddition.EpicPack = SaleAddition.SoldOut;

        RePosition();
    }


	void RePosition()
	{
        // The grid is repositioned before the scroll view resets, so the view fits the layout
        // after items have been hidden.
        iapGrid.Reposition();

        scrollView.ResetPosition();
	}

	#endregion
}
