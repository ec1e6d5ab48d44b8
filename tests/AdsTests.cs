using System.Collections.Generic;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class AdsTests : World
{
	public AdsTests()
	{
		// The ad plugins as a new process has them.
		foreach (FieldInfo f in typeof(Chartboost).GetFields())
		{
			if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		}
		Chartboost.Requests.Clear();
		Upsight.Requests.Clear();
		TBAPlugin.RedeemHandler = null;
		Messages();
	}

	static CBPHAdButton Button(ADPlaceMent place)
	{
		CBPHAdButton b = new GameObject(place.ToString()).AddComponent<CBPHAdButton>();
		typeof(CBPHAdButton).GetField("place", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(b, place);
		return b;
	}

	static Batch.Offer Offer(string reference, int diamonds)
	{
		Batch.Offer offer = new Batch.Offer { Reference = reference };
		offer.Features.Add(new Batch.Feature { Reference = "REMOVEADS" });
		offer.Resources.Add(new Batch.Resource { Reference = "DIAMOND", Quantity = diamonds });
		return offer;
	}

	[Fact]
	public void Ads_ButtonShowsItsPlacement_AndChartboostRecachesWhatIsShown()
	{
		ChartBoostInit init = new GameObject("Chartboost").AddComponent<ChartBoostInit>();
		EngineHost.Step(0.1f);
		Assert.Contains("cacheInterstitial:game_result", Chartboost.Requests);
		Assert.True(Chartboost.shouldDisplayInterstitial(CBLocation.Default));

		Button(ADPlaceMent.game_result).SendMessage("OnClick");
		Assert.Equal("showInterstitial:game_result", Chartboost.Requests[^1]);
		Assert.Equal("game_result", Upsight.Requests[^1]);
		Chartboost.didDisplayInterstitial(CBLocation.locationFromName("game_result"));
		Assert.Equal("cacheInterstitial:game_result", Chartboost.Requests[^1]);

		init.enabled = false;
		Assert.Null(Chartboost.shouldDisplayInterstitial);
	}

	[Theory, InlineData(ADPlaceMent.game_result, false), InlineData(ADPlaceMent.click_more_games, true)]
	public void AdsRemoved_OnlyMoreGamesStillRequests(ADPlaceMent place, bool requested)
	{
		GameController.RemoveAds = true;
		Button(place).SendMessage("OnClick");
		Assert.Equal(requested, Chartboost.Requests.Count == 1);
		Assert.Equal(requested, Upsight.Requests.Count == 1);
	}

	[Fact]
	public void AdColony_ConfiguresZones_PausesSoundsAroundAVideo_AndGrantsV4VCCoins()
	{
		new GameObject("AdColony").AddComponent<AdColonyInit>().Android_appId = "app";
		AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
		music.clip = Resources.Load<AudioClip>("Music");
		music.loop = true;
		music.Play();
		EngineHost.Step(0.1f);
		Assert.StartsWith("Configure:app:", AdColony.Requests[^1]);

		bool? shown = null;
		AdColonyInit.ShowVideoAd(-1, ok => shown = ok);
		Assert.False(shown);
		AdColony.OnVideoStarted();
		Assert.False(music.isPlaying);
		AdColony.OnVideoFinished(true);
		Assert.True(music.isPlaying);

		AdColony.OnV4VCResult(true, "Coins", 25);
		AdColony.OnV4VCResult(true, "Gems", 25);
		AdColony.OnV4VCResult(false, "Coins", 25);
		Assert.Equal(GameController.StartCash + 25, GameController.PlayerCash);
	}

	[Fact]
	public void AutomaticOffer_RemovesAdsAndAddsItsDiamonds_AutoRestoreRedeemsAppGratis()
	{
		new GameObject("Batch").AddComponent<BatchManager>();
		TBAPlugin.OnRedeemAutomaticOffer(Offer("AUTO", 50));
		Assert.True(GameController.RemoveAds);
		Assert.Equal(60u, GameController.PlayerDiamond);

		TBAPlugin.RedeemHandler = code => code == "appgratis" ? Offer("APPGRATIS", 5) : null;
		TBAPlugin.OnAutoRestore(new List<Batch.Feature>());
		Assert.Equal(65u, GameController.PlayerDiamond);
	}

	[Theory, InlineData("GIFT", true), InlineData("WRONG", false)]
	public void StoreScreen_RedeemsAValidCode_AndOpensTheOfferWalls(string code, bool valid)
	{
		IAPUIState store = World.Screen<IAPUIState>();
		store.OnTapjoyClick();
		store.OnSponsorPayClick();
		Assert.Equal("ShowOffers", TapjoyPlugin.Requests[^1]);
		Assert.Equal("ShowOfferWall", SponsorPayInit.Requests[^1]);
		TBAPlugin.RedeemHandler = c => c == "GIFT" ? Offer("GIFT", 50) : null;
		store.OnOpenBatch();
		store.batchCode.text = code;
		store.OnRedeemCode();
		Assert.False(store.batch.activeSelf);
		Assert.Equal(valid, GameController.RemoveAds);
		Assert.Equal(valid ? 60u : 10u, GameController.PlayerDiamond);
	}
}
