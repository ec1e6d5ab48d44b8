/*
 * Drives the IAP layer through OpenIAB.StandInStore. StoreScene registers products, records
 * earlier purchases, boots a fresh IAPInitialize and builds the IAPItems list. The tests click
 * items, restart and reboot to check diamonds granted by title and doubled the first time,
 * non-consumables kept across restarts, invisible products bought only with a callback, cache
 * choice, restore, a leftover purchase consumed at start-up, and the sale buttons and banner. Boot
 * resets the store's statics by reflection, and Dispose clears the IEvents listeners.
 */
using System.Collections.Generic;
using System.Reflection;
using IAP;
using OnePF;
using UnityEngine;
using Xunit;
using static StoreScene;

/// <summary>Test helper: the store, its screen and the messages as their scene holds them.</summary>
static class StoreScene
{
	// A product of the scene's list, offered by the stand-in store under its lower-case sku.
	public static IAPObject Product(IAPSKU sku, string title, bool nonConsumable = false, bool invisible = false)
	{
		// The store sku is the enum name in lower case, e.g. IAPSKU.Diamonds1 becomes "diamonds1";
		// Click marks payment under this same form.
		string storeSku = sku.ToString().ToLowerInvariant();
		OpenIAB.StandInStore.Register(storeSku, title, "$0.99", title);
		return new IAPObject { SKU = sku, StoreSku = storeSku, NonConsumable = nonConsumable, Invisible = invisible, Extras = new List<IAPObject.IAPExtra>() };
	}

	// Bought in an earlier run or on another device: the store holds the purchase.
	public static void Owned(IAPSKU sku)
	{
		// The enum name is mapped to the lower-case sku for the Google store, then paid and
		// bought, so the store owns the purchase before Boot runs. The half second of frames lets
		// that purchase complete.
		OpenIAB.mapSku(sku.ToString(), OpenIAB_Android.STORE_GOOGLE, sku.ToString().ToLowerInvariant());
		OpenIAB.StandInStore.SetPaid(sku.ToString());
		OpenIAB.purchaseProduct(sku.ToString());
		EngineHost.Run(0.5f);
	}

	// A fresh start of the store, its statics as a new process has them.
	public static IAPInitialize Boot(params IAPObject[] list)
	{
		foreach (string f in new[] { "isReady", "OnReady", "OnTransactionRestored" })
		{
			// isReady becomes false and the OnReady and OnTransactionRestored handlers null, so
			// nothing an earlier store registered fires on this one.
			typeof(IAPInitialize).GetField(f, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, f == "isReady" ? (object)false : null);
		}
		// Every public static field of OpenIABEventManager is nulled, dropping the handlers
		// subscribed by earlier boots.
		foreach (FieldInfo f in typeof(OpenIABEventManager).GetFields(BindingFlags.Static | BindingFlags.Public))
		{
			f.SetValue(null, null);
		}
		IAPInitialize.IEvents.Clear();
		GameObject go = new GameObject("IAP");
		// Unity runs a component's Awake and OnEnable only when its object is active, so the store
		// starts with the test's iapList rather than an empty one.
		go.SetActive(false);
		IAPInitialize store = go.AddComponent<IAPInitialize>();
		store.iapList = new List<IAPObject>(list);
		go.SetActive(true);
		return store;
	}

	// The store's list: an IAPItems with one IAPItem per product, and the messages.
	public static IAPItems Items(params IAPSKU[] skus)
	{
		// UIMessage is created first because purchase results come back through it; Click
		// dismisses its alert.
		World.Messages();
		GameObject go = new GameObject("IAPItems");
		// The items and the list's fields are set while inactive, so IAPItems finds its children
		// when it starts.
		go.SetActive(false);
		foreach (IAPSKU sku in skus)
		{
			GameObject child = new GameObject(sku.ToString());
			child.transform.parent = go.transform;
			IAPItem item = child.AddComponent<IAPItem>();
			item.SKU = sku;
			World.Fill(item);
		}
		IAPItems items = go.AddComponent<IAPItems>();
		World.Fill(items);
		go.SetActive(true);
		return items;
	}


	public static IAPItem Item(IAPItems items, IAPSKU sku)
	{
		// Inactive children are searched too, because items the store hides must still be found;
		// the result is null when no item has the sku.
		return System.Array.Find(items.GetComponentsInChildren<IAPItem>(true), i => i.SKU == sku);
	}
}

public class StoreTests : World, System.IDisposable
{
	// The engine's reset sends no OnDestroy: the lists' listeners go as a scene's unload removes them.
	public new void Dispose()
	{
		IAPInitialize.IEvents.Clear();
		base.Dispose();
	}

	class RestoreButton : IAPRestoreBase
	{
		/// <summary>
		/// Counts OnReady calls, so a test can see that a destroyed button was never told the store
		/// is ready.
		/// </summary>
		public int readies;
		protected override void OnReady() { readies++; base.OnReady(); }
	}

	static void Click(IAPItems items, IAPSKU sku, bool paid)
	{
		// The first second lets the store get ready. After the click, one second lets the purchase
		// finish, the alert is dismissed, and a last second lets what follows run.
		EngineHost.Run(1f);
		if (paid) OpenIAB.StandInStore.SetPaid(sku.ToString().ToLowerInvariant());
		Item(items, sku).SendMessage("OnClick");
		EngineHost.Run(1f);
		UIMessage.Instance.OnAlertOKButtonClicked();
		EngineHost.Run(1f);
	}

	/// <summary>
	/// Key of the newest Flurry event; it throws when no event has been logged.
	/// </summary>
	static string LastEvent { get { return Flurry.Events[Flurry.Events.Count - 1].Key; } }

	[Fact]
	public void Store_BuysDiamondsOfTheTitleOnlyWhenPaid_DoubledTheFirstTime()
	{
		Boot(Product(IAPSKU.Diamonds1, "100 Diamonds"));
		IAPItems items = Items(IAPSKU.Diamonds1, IAPSKU.Diamonds2);
		UIController ui = new GameObject("UI").AddComponent<UIController>();
		World.Screen<IAPUIState>(ui.transform);
		EngineHost.Run(1f);
		ui.StateMachine.changeState<IAPUIState>(false);
		Assert.Equal("msg-first-pay-double", UIMessage.Instance.DropDownMessageLabel.text);
		// Diamonds2 has no product in the booted list, so its item stays hidden.
		Assert.False(Item(items, IAPSKU.Diamonds2).gameObject.activeSelf);
		Assert.Equal("$0.99", Item(items, IAPSKU.Diamonds1).PriceLabel.text);

		Click(items, IAPSKU.Diamonds1, false);
		Assert.Equal("IAP Failed", LastEvent);
		// The unpaid click keeps the starting 10. The first paid "100 Diamonds" grants 200 (10 +
		// 200 = 210), and the next grants only 100 (210 + 100 = 310).
		Assert.Equal(10u, GameController.PlayerDiamond);
		Click(items, IAPSKU.Diamonds1, true);
		Assert.Equal(210u, GameController.PlayerDiamond);
		Click(items, IAPSKU.Diamonds1, true);
		Assert.Equal(310u, GameController.PlayerDiamond);
	}

	[Fact]
	public void NonConsumable_BoughtOnce_IsOwnedAfterRestart_AndBoughtAgainWithoutTheStore()
	{
		IAPObject ads = Product(IAPSKU.RemoveAds, "No ads", true);
		Boot(ads);
		Click(Items(IAPSKU.RemoveAds), IAPSKU.RemoveAds, true);
		Assert.True(GameController.RemoveAds);

		Restart();
		Boot(ads);
		IAPItems items = Items(IAPSKU.RemoveAds);
		EngineHost.Run(1f);
		// After the restart the owned non-consumable's item is hidden, yet Purchase still accepts
		// the sku and logs a success.
		Assert.False(Item(items, IAPSKU.RemoveAds).gameObject.activeSelf);
		Assert.True(IAPInitialize.Purchase(IAPSKU.RemoveAds));
		EngineHost.Run(2f);
		Assert.Equal("IAP Succeed", LastEvent);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void InvisibleProduct_IsBoughtThroughItsCallback(bool paid)
	{
		Boot(Product(IAPSKU.RecoverStamina, "Stamina", false, true));
		EngineHost.Run(1f);
		// Without a callback an invisible product is refused. With a callback the first request is
		// accepted, and a second one while it is pending is refused. The outcome reaches the
		// callback, and in neither case is the product left owned.
		Assert.False(IAPInitialize.Purchase(IAPSKU.RecoverStamina));
		if (paid) OpenIAB.StandInStore.SetPaid("recoverstamina");
		bool? result = null;
		Assert.True(IAPInitialize.Purchase(IAPSKU.RecoverStamina, (ok, code, msg) => result = ok));
		Assert.False(IAPInitialize.Purchase(IAPSKU.RecoverStamina, (ok, code, msg) => { }));
		EngineHost.Run(1f);
		Assert.Equal(paid, result);
		Assert.False(OpenIAB.StandInStore.IsOwned("RecoverStamina"));
	}

	[Theory, InlineData(false), InlineData(true)]
	public void UseCache_TakesTheProductsOfTheExtraCache_ElseOfTheCache(bool extra)
	{
		GameObject go = new GameObject("Caches");
		go.SetActive(false);
		go.AddComponent<IAPCache>().iapCache = new List<IAP.SkuDetails> { new IAP.SkuDetails("Diamonds1", "$1", "200 Diamonds", "") };
		IAPCacheExtra cache = go.AddComponent<IAPCacheExtra>();
		cache.Store = extra ? IAPStore.Google : IAPStore.Null;
		cache.iapCacheExtra = new List<IAP.SkuDetails> { new IAP.SkuDetails("Diamonds1", "$2", "300 Diamonds", "") };
		go.SetActive(true);
		// Both caches sit on one object. With useCache set, the extra cache's titles are used only
		// when its Store is Google, otherwise the plain cache's.
		Boot(Product(IAPSKU.Diamonds1, "100 Diamonds")).useCache = true;
		EngineHost.Run(1f);
		Assert.Equal(extra ? "300 Diamonds" : "200 Diamonds", IAPInitialize.visible[0].Details.Title);
	}

	[Fact]
	public void Restore_ButtonShowsWhenReady_AndRestoresWhatTheStoreOwns_ADestroyedOneIsNotTold()
	{
		IAPObject ads = Product(IAPSKU.RemoveAds, "No ads", true);
		// The purchase is made before Boot, so the store already owns No ads at start-up.
		Owned(IAPSKU.RemoveAds);
		Boot(ads);
		IAPItems items = Items(IAPSKU.RemoveAds);
		RestoreButton button = new GameObject("Restore").AddComponent<RestoreButton>();
		RestoreButton gone = new GameObject("Left").AddComponent<RestoreButton>();
		Object.Destroy(gone.gameObject);
		// The restore button hides itself until the store is ready. The destroyed one is never
		// counted, and the owned item still shows until Restore grants RemoveAds.
		Assert.False(button.gameObject.activeSelf);
		EngineHost.Run(1f);
		Assert.True(button.gameObject.activeSelf);
		Assert.Equal(0, gone.readies);
		Assert.True(Item(items, IAPSKU.RemoveAds).gameObject.activeSelf);

		Assert.True(button.Restore());
		EngineHost.Run(2f);
		Assert.True(GameController.RemoveAds);
		Assert.False(Item(items, IAPSKU.RemoveAds).gameObject.activeSelf);
		Assert.Equal("msg-restore-succeed", UIMessage.Instance.DropDownMessageLabel.text);
	}

	[Fact]
	public void UnconsumedPurchase_IsConsumedThenStoreGetsReady_AndLaterPurchasesGoToTheStore()
	{
		// The earlier run closed before the purchase was consumed.
		IAPObject diamonds = Product(IAPSKU.Diamonds1, "100 Diamonds");
		// At start-up the leftover purchase is consumed, so the store no longer owns it, and
		// credited 10 + 200 = 210. After the alert is dismissed, an unpaid click fails and leaves
		// 210.
		Owned(IAPSKU.Diamonds1);
		Boot(diamonds);
		IAPItems items = Items(IAPSKU.Diamonds1);
		EngineHost.Run(2f);
		Assert.False(OpenIAB.StandInStore.IsOwned("Diamonds1"));
		Assert.True(IAPInitialize.IsReady);
		Assert.Single(IAPInitialize.visible);

		UIMessage.Instance.OnAlertOKButtonClicked();
		Click(items, IAPSKU.Diamonds1, false);
		Assert.Equal(210u, GameController.PlayerDiamond);
		Assert.Equal("IAP Failed", LastEvent);
	}

	// The sale banner over the original title, as the main menu holds it.
	static SaleMonitor SaleBanner()
	{
		// The sale object stays inactive until its fields are filled and goSale has a TweenAlpha,
		// so SaleMonitor starts with them in place.
		GameObject go = new GameObject("Sale");
		go.SetActive(false);
		new GameObject("SaleMonitor").transform.parent = go.transform;
		SaleMonitor all = go.AddComponent<SaleMonitor>();
		World.Fill(all);
		all.goSale.AddComponent<TweenAlpha>();
		go.SetActive(true);
		return all;
	}

	static SaleMonitor2 SaleButton(IAPSKU pack)
	{
		SaleMonitor2 button = World.Screen<SaleMonitor2>();
		button.salePack = pack;
		return button;
	}

	[Fact]
	public void DoubleCoins_DoublesMissionAndVideoCoins_AfterARestartToo()
	{
		Boot(Product(IAPSKU.DoubleCoins, "Double Coins", true));
		Click(Items(IAPSKU.DoubleCoins), IAPSKU.DoubleCoins, true);
		MissionsTests.RestartGame();
		World.Messages();
		new GameObject("AdColony").AddComponent<AdColonyInit>().Android_appId = "app";
		EngineHost.Step(0.1f);

		// The 200-coin mission that Missions_ReportsCompleteOneThatPaysAndShowsItsDropDown completes for 200, with the two beside it.
		MissionsTests.SavedActive("Map01", "KillAnyZombiesCountInOneGame", "KillAnyZombiesCountInInAllGame", "ProtectAnySurvivorsCountInAllGame");
		MissionManager.Complete(MissionManager.Instance[GameMap.Map01][0]);
		AdColony.OnV4VCResult(true, "Coins", 25);
		// After the restart both grants are doubled: the 200-coin mission pays 400 and the 25-coin
		// video pays 50.
		Assert.Equal(GameController.StartCash + 400 + 50, GameController.PlayerCash);
	}

	[Fact]
	public void BoughtSalePacks_HideTheirButtons_AfterARestartToo_AndAllThreeTheBanner()
	{
		IAPSKU[] skus = { IAPSKU.SaleNewPack, IAPSKU.SaleAWPPack, IAPSKU.SaleEpicPack };
		IAPObject[] packs = System.Array.ConvertAll(skus, sku => Product(sku, sku + " 100 Diamonds"));
		Boot(packs);
		Click(Items(skus), IAPSKU.SaleNewPack, true);

		Restart();
		Boot(packs);
		IAPItems items = Items(skus);
		SaleMonitor banner = SaleBanner();
		SaleMonitor2 newPack = SaleButton(IAPSKU.SaleNewPack), awp = SaleButton(IAPSKU.SaleAWPPack);
		EngineHost.Run(1f);
		Assert.False(newPack.btnSale.activeSelf);
		Assert.True(awp.btnSale.activeSelf);
		Assert.False(banner.orginTitle.activeSelf);
		Click(items, IAPSKU.SaleAWPPack, true);
		Click(items, IAPSKU.SaleEpicPack, true);
		Assert.False(awp.btnSale.activeSelf);
		Assert.True(banner.orginTitle.activeSelf);
	}

	[Fact]
	public void SaleButtons_ShowWhileTheStoreIsReadyAndTheirPackIsOffered()
	{
		SaleMonitor all = SaleBanner();
		SaleMonitor2 awp = SaleButton(IAPSKU.SaleAWPPack);
		SaleMonitor2 epic = SaleButton(IAPSKU.SaleEpicPack);
		// AWPPack is marked SoldOut, so its button stays hidden even when the store is ready.
		// Before the store is ready, a single 0.1 s step, the original title shows; after a second
		// the sale buttons replace it.
		SaleAddition.AWPPack = SaleAddition.SoldOut;
		Boot(Product(IAPSKU.Diamonds1, "100 Diamonds"));
		EngineHost.Step(0.1f);
		Assert.True(all.orginTitle.activeSelf);
		EngineHost.Run(1f);
		Assert.False(all.orginTitle.activeSelf);
		Assert.True(epic.btnSale.activeSelf);
		Assert.False(awp.btnSale.activeSelf);
		SaleMonitor.ShowSaleUI();
		Assert.True(all.goSale.activeSelf);
	}
}
