/*
 * Drives a store screen inside a UI state machine. The begin and end methods track whether it is
 * open, and begin also re-lays out the purchase grid. Buttons open third-party offer walls or a
 * redeem-code panel. A submitted code goes to TBAPlugin with two static handlers: on success they
 * grant ad removal or diamonds, and on failure they log and show an alert. Both handlers hide the
 * progress indicator shown at submission.
 */
using System;
using UnityEngine;

public class IAPUIState : UIState
{
    private bool isOpen;

    public bool isPurchased = false;
    public UIGrid iapGrid;
    public UIScrollView scrollView;
    private bool iapDataRequested;

    #region redeem batch
    public GameObject batch;
    public UILabel batchCode;
    #endregion

    public override void onInitialized()
    {
        base.onInitialized();
    }

    public override void begin()
    {

        isOpen = true;

        base.begin();
        isPurchased = false;
        this.RePosition();

        SaleAddition.FirstPay();
    }

    public override void end()
    {
        base.end();
        isOpen = false;
    }

    public void OnCloseButtonClicked()
    {
        // Returns to the previous state only while this state is open, between begin and end.
        if (isOpen)
            _machine.changeToPreviousState();
    }

    void RePosition()
    {
        this.iapGrid.Reposition();
        this.scrollView.ResetPosition();

    }


	public void OnTapjoyClick()
	{
        TapjoyPlugin.ShowOffers();
	}

    public void OnSponsorPayClick()
    {
        SponsorPayInit.ShowOfferWall();
    }

    public void OnAdColonyClick()
    {
        AdColonyInit.ShowV4VC(false, 0);
    }



    #region redeem batch
    static Batch.RedeemCodeSuccessHandler redeemSuccessHandler = (code, offer) =>
    {
        offer.Features.ForEach(feature =>
        {
            // Ad removal is set only when not already on, so a repeated feature leaves it
            // unchanged.
            if (feature.Reference == "REMOVEADS" && !GameController.RemoveAds)
                GameController.RemoveAds = true;
        });

        offer.Resources.ForEach(resource =>
        {
            if (resource.Reference == "DIAMOND")
                GameController.PlusOrMinusPlayerDiamond(resource.Quantity);
        });

        UIMessage.HideProgressing();
        UIMessage.ShowAlert("RedeemSucceed");
    };

    static Batch.RedeemCodeFailedHandler redeemFailedHandler = (code, reason, infos) =>
    {
        UIMessage.HideProgressing();
        Debug.LogError(string.Format("[TBA] Redeem code [{0}] failed: {1}|{2}", code, reason, infos.Type));
        UIMessage.ShowAlert(string.Format(Localization.Get("RedeemFail"), Localization.Get(infos.Type.ToString())));
    };

    public void OnRedeemCode()
    {
        if (!string.IsNullOrEmpty(batchCode.text))
        {
            // The panel is hidden and a progress indicator shown before the request, and each
            // handler hides the indicator again.
            batch.SetActive(false);
            UIMessage.ShowProgressing();
            TBAPlugin.RedeemCode(batchCode.text, redeemSuccessHandler, redeemFailedHandler);
        }

    }

    public void OnOpenBatch()
    {
        batch.SetActive(true);
    }
    public void OnCloseBatch()
    {
        batch.SetActive(false);
    }

    #endregion
}
