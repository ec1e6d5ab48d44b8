/*
 * Connects the TBAPlugin redeem and restore callbacks to in-game rewards. Automatic offers,
 * auto-restore and the follow-up code redemption all go through checkFeaturesAndResources. That
 * method grants the remove-ads flag and diamonds, and returns the localized text shown to the
 * player. Auto-restore then calls redeemAppGratis, which requests a fixed code with its own
 * success and failure handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BatchManager : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log(">>> BatchManager <<<");
        // Each callback is set with plain assignment rather than +=.
        TBAPlugin.OnRedeemAutomaticOffer = OnRedeemAutomaticOffer;
        TBAPlugin.OnRedeemURLCodeFound = OnURLWithCodeFound;
        TBAPlugin.OnRedeemURLSuccess = OnRedeemURLSuccess;
        TBAPlugin.OnRedeemURLFailed = OnRedeemURLFailed;
        TBAPlugin.OnAutoRestore = OnAutoRestore;
    }

    #region OnBatchCallback

    private void OnRedeemAutomaticOffer(Batch.Offer offer)
    {
        // Rewards are granted inside checkFeaturesAndResources before the alert appears; the alert
        // only reports the returned text through the {0} slot of "batch-msg".
        var msg = checkFeaturesAndResources(offer.Features, offer.Resources, offer.AdditionalParameters);
        UIMessage.ShowAlert(string.Format(Localization.Get("batch-msg"), msg), null, true);
    }

    private void OnURLWithCodeFound(string code)
    {
    }

    private void OnRedeemURLSuccess(string code, Batch.Offer offer)
    {
    }

    private void OnRedeemURLFailed(string code, Batch.FailReason reason, Batch.CodeErrorInfo infos)
    {

    }

    private void OnAutoRestore(List<Batch.Feature> features)
    {
        // Null resources means a restore re-applies features such as the remove-ads flag but never
        // re-adds diamonds.
        Debug.Log("[TBA] Auto restore " + checkFeaturesAndResources(features, null));   

        redeemAppGratis();
    }

    #endregion

    #region OnRedeemAppGratis

    private void OnRedeemCodeSuccess(string code, Batch.Offer offer)
    {
        // Success for any offer with another Reference grants nothing and shows nothing.
        if (offer.Reference == "APPGRATIS")
        {
            var msg = checkFeaturesAndResources(offer.Features, offer.Resources, offer.AdditionalParameters);
            UIMessage.ShowAlert(string.Format(Localization.Get("appgratis-msg"), msg), null, true);
        }
    }

    private void OnRedeemCodeFailed(string code, Batch.FailReason reason, Batch.CodeErrorInfo infos)
    {
        Debug.LogError(string.Format("[TBA] Redeem code [{0}] failed: {1}|{2}", code, reason, infos.Type));
    }

    private void redeemAppGratis()
    {
        TBAPlugin.RedeemCode("appgratis", OnRedeemCodeSuccess, OnRedeemCodeFailed);
    }

    #endregion

    #region privateMethods

    /// <summary>
    /// Applies every recognised reward and builds the message in list order: features first, then
    /// resources. Null lists are skipped, and if nothing matches the result is an empty string.
    /// Example: REMOVEADS plus DIAMOND 50 gives the "appgratis-ad" text followed by
    /// "appgratis-diamond-2" formatted with 50. DIAMOND 50 alone uses "appgratis-diamond-1".
    /// </summary>
    private string checkFeaturesAndResources(List<Batch.Feature> features, List<Batch.Resource> resources, Dictionary<string, string> additionalParameters = null)
    {
        var msg = string.Empty;

        if (features != null)
        {
            features.ForEach(feature =>
            {
                if (feature.Reference == "REMOVEADS")
                {
                    // The flag is set once, but the ad text is appended for every matching
                    // feature.
                    if (!GameController.RemoveAds)
                    {
                        GameController.RemoveAds = true;
                    }
                    msg += Localization.Get("appgratis-ad");
                }
            });
        }

        if (resources != null)
        {
            resources.ForEach(resource =>
            {
                if (resource.Reference == "DIAMOND")
                {
                    // Each DIAMOND entry is added separately, so two entries add both quantities.
                    GameController.PlusOrMinusPlayerDiamond(resource.Quantity);
                    // The "-1" key is chosen only while nothing has been written yet, letting the
                    // first phrase differ from later joined ones.
                    msg += string.Format(Localization.Get(String.IsNullOrEmpty(msg) ? "appgratis-diamond-1" : "appgratis-diamond-2"), resource.Quantity);
                }
            });
        }

        if (additionalParameters != null)
        {
            foreach (KeyValuePair<string, string> p in additionalParameters)
            {
            }
        }

        return msg;
    }

    #endregion
}
