/// <summary>
/// Shows an ad for a placement. The more-games placement sends an Upsight content request and opens
/// Chartboost's more-apps view. Any other placement does both only when ads are not removed, and it
/// shows an interstitial at the Chartboost location named after the placement.
/// </summary>
public class CBPHAdManager
{
    public static void ShowAd(ADPlaceMent place)
    {
        if (place == ADPlaceMent.click_more_games)
        {
            Upsight.sendContentRequest(place.ToString(), true, true, null);
            ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
        }
        else
        {
            if (!GameController.RemoveAds)
            {
                Upsight.sendContentRequest(place.ToString(), true, true, null);
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.locationFromName(place.ToString()));
            }
        }
    }
}
