/*
 * Builds the gun shop and runs it as the player would, with ShopScene making the shop screen in
 * code alongside the map, chat and empty screens and the messages. Open builds each slider, fills
 * the screen's fields, groups the tabs, adds the controller last and switches to the shop for the
 * given map. The tests buy, equip and upgrade through the shop's handlers, confirm with Yes, and
 * check cash, stock and labels, and after Restart what was saved.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Test helper: the shop among the screens of its scene, with the messages.</summary>
static class ShopScene
{
	/// <summary>The trial gun of the day, saved as TrialGunManager keeps it, before the manager starts.</summary>
	public static void Trial(string id, ItemTypes type)
	{
		// Two days ahead with one use left; it must be saved before Open, so the manager reads it
		// when it starts.
		xDataPrefs.SetClassInstance("Trial", new TrialGunModel { ID = id, Type = type, Date = DateTime.UtcNow.AddDays(2), RemainCount = 1 });
	}

	public static SelectGunsUIState Open(GameMap map)
	{
		// The message screen must exist before the shop asks for confirms.
		World.Messages();

		// Fill also fills a screen's _context; the scene's controller is made last so it is the one.
		Transform ui = new GameObject("UI").transform;
		GameObject go = new GameObject("Shop");
		go.SetActive(false);
		go.transform.parent = ui;
		SelectGunsUIState shop = go.AddComponent<SelectGunsUIState>();
		// Each public FPSGunSlider field gets its own child with a label and a sub-slider, kept
		// inactive while they are set.
		foreach (var f in typeof(SelectGunsUIState).GetFields())
		{
			if (f.FieldType != typeof(FPSGunSlider)) continue;
			GameObject s = new GameObject(f.Name);
			s.SetActive(false);
			s.transform.parent = go.transform;
			s.AddComponent<UIWidget>();
			FPSGunSlider slider = s.AddComponent<FPSGunSlider>();
			slider.label = s.AddComponent<UILabel>();
			slider.subSlider = new GameObject("sub").AddComponent<UISlider>();
			s.SetActive(true);
			f.SetValue(shop, slider);
		}
		World.Fill(shop);
		World.Fill(shop.itemsSlider);
		World.Fill(shop.itemModelCameraController);
		// Group 1 lets only one tab be on at a time, and the handlers are in the same order as the
		// tabs.
		UIToggle[] tabs = { shop.sniperRiftToggle, shop.secondaryToggle, shop.rpgToggle, shop.tulletToggle, shop.itemToggle };
		EventDelegate.Callback[] handlers = { shop.ChangToSniperRifle, shop.ChangToSecondaryGun, shop.ChangToRPG, shop.ChangToTullet, shop.ChangToItems };
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i].group = 1;
			EventDelegate.Add(tabs[i].onChange, handlers[i]);
		}
		go.SetActive(true);
		World.Screen<MapUIState>(ui).chapterTables = new UIGrid[0];
		World.Screen<ChatUIState>(ui);
		World.Screen<EmptyUIState>(ui);
		ui.gameObject.AddComponent<UIController>();
		EngineHost.Step(0.1f);
		// The map must be chosen before switching to the shop, because the shop's contents depend
		// on it.
		GameController.CurrentPlayingGameMap = System.Array.Find(GameController.GameMaps, g => g.Map == map);
		UIController.Instance.StateMachine.changeState<SelectGunsUIState>(true);
		EngineHost.Run(1f);
		return shop;
	}

	/// <summary>The player says yes to the confirm on screen.</summary>
	public static void Yes()
	{
		UIMessage.Instance.OnConform();
		EngineHost.Run(1f);
	}

	public static GunModel Gun(string id)
	{
		GunModel gun = null;
		// Searches types 0 to 2 and stops at the first match; the result is null if no gun has the
		// id.
		for (int i = 0; i < 3 && gun == null; i++) gun = Array.Find(ItemsDataBase.Instance.GetAllGunsByType((ItemTypes)i), g => g.ID == id);
		return gun;
	}
}

public class ShopTests : World
{
	[Fact]
	public void ShopBuysEquipsAndUpgradesAGun()
	{
		ShopScene.Trial("Rocket02", ItemTypes.RPG);
		GameController.PlusOrMinusPlayerCash(1000);
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		var guns = World.Screen<EquipedGunsCameraController>();
		// Anchor 1 is where the equipped rifle's model must appear.
		guns.GunsAnchors = new[] { new GameObject().transform, new GameObject().transform, new GameObject().transform };
		EngineHost.Step(0.1f);
		Assert.StartsWith("Rifle01", guns.GunsAnchors[1].GetChild(0).name);
		Assert.Equal("Rifle01", shop.CurrentShowingItem.ID);
		Assert.IsType<ItemEquipedState>(shop.ButtonStateMachine.currentState);

		shop.RightButton.gameObject.SendMessage("OnClick");
		Assert.Equal("Rifle02", shop.CurrentShowingItem.ID);
		Assert.IsType<ItemPurchaseState>(shop.ButtonStateMachine.currentState);
		shop.OnPurchaseWithCash();
		ShopScene.Yes();
		// Buying Rifle02 leaves 700, and the upgrade below leaves 200, so the upgrade cost 500.
		Assert.Equal(700u, GameController.PlayerCash);
		Assert.True(ShopScene.Gun("Rifle02").IsPurchased);
		Assert.IsType<ItemEquipState>(shop.ButtonStateMachine.currentState);

		shop.OnClickEquip();
		Assert.IsType<ItemEquipedState>(shop.ButtonStateMachine.currentState);
		shop.OnPurchaseUpgrade();
		EngineHost.Run(1f);
		Assert.Equal("Upgrade the Rifle02 to level 2?", UIMessage.Instance.ConformLabel.text);
		ShopScene.Yes();
		Assert.Equal(200u, GameController.PlayerCash);
		Assert.Equal("14 [FFD701]Max[-]", shop.DamageSlider.label.text);
		EngineHost.Step(0.1f);
		Assert.StartsWith("Rifle02", guns.GunsAnchors[1].GetChild(0).name);
		Assert.Empty(EngineHost.Exceptions);

		Restart();
		GunModel gun = ShopScene.Gun("Rifle02");
		Assert.True(gun.IsPurchased && gun.IsEquiped);
		// The saved level reads back as 1.
		Assert.Equal(1, gun.Level);
	}

	[Fact]
	public void AGunAboveThePlayersLevelAsksForDiamondsEvenWithCash()
	{
		GameController.PlusOrMinusPlayerCash(5000);
		GameController.PlusOrMinusPlayerDiamond(30);
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		shop.sniperRiftToggle.gameObject.SendMessage("OnClick");
		shop.RightButton.gameObject.SendMessage("OnClick");
		Assert.Equal("Sniper02", shop.CurrentShowingItem.ID);
		// Sniper02 is above the player's level, so it shows locked.
		Assert.True(shop.itemModelCameraController.lockObject.activeSelf);

		shop.OnPurchaseWithCash();
		EngineHost.Run(1f);
		Assert.StartsWith("Unlocks at level 3", UIMessage.Instance.ConformLabel.text);
		ShopScene.Yes();
		// Only diamonds are charged: 30 given leaves 10, and the purchase removes the lock.
		Assert.Equal(5500u, GameController.PlayerCash);
		Assert.Equal(10u, GameController.PlayerDiamond);
		Assert.True(ShopScene.Gun("Sniper02").IsPurchased);
		Assert.False(shop.itemModelCameraController.lockObject.activeSelf);
	}

	[Fact]
	public void TheArrowsAndTheSliderStopAtTheEnds()
	{
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		// The third right click is past the last gun, so the shop stays on Rifle03 with the slider
		// at 1 and the right arrow hidden.
		for (int i = 0; i < 3; i++) shop.RightButton.gameObject.SendMessage("OnClick");
		EngineHost.Run(1f);
		Assert.Equal("Rifle03", shop.CurrentShowingItem.ID);
		Assert.Equal(1f, shop.itemsSlider.slider.value);
		Assert.Equal(0f, shop.RightButton.alpha);
		Assert.Equal("100 >> [FFD701]120[-]", shop.AmmoSlider.label.text);

		// Moving the slider to 0 goes back to Rifle01, hides the left arrow and shows the right
		// one.
		shop.itemsSlider.slider.value = 0f;
		EngineHost.Run(1f);
		Assert.Equal("Rifle01", shop.CurrentShowingItem.ID);
		Assert.StartsWith("Rifle01", shop.itemModelCameraController.modelAnchor.GetChild(0).name);
		Assert.Equal(0f, shop.LeftButton.alpha);
		Assert.Equal(1f, shop.RightButton.alpha);
	}

	[Fact]
	public void ItemsAddToTheirStockAndTurretsEquip()
	{
		GameController.PlusOrMinusPlayerDiamond(10);
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		shop.itemToggle.gameObject.SendMessage("OnClick");
		// The items tab opens on Xhp07, and buying it sets the stock to 4.
		Assert.Equal("Xhp07", ((ItemsState)shop.StateMachine.currentState).CurrentShowingItem.ID);
		shop.OnPurchaseWithCash();
		ShopScene.Yes();
		Assert.Equal("4", shop.ItemStock.text);
		Assert.Equal(200u, GameController.PlayerCash);

		shop.tulletToggle.gameObject.SendMessage("OnClick");
		shop.RightButton.gameObject.SendMessage("OnClick");
		shop.OnPurchaseWithCash();
		ShopScene.Yes();
		shop.OnClickEquip();
		Assert.Equal("200 >> [FFD701]260[-]", shop.TulletFreqquencySlider.label.text);
		Restart();
		// Both the equipped turret and the item stock are still there after Restart.
		Assert.Equal("Turret02", ItemsDataBase.Instance.GetEquipedTullet().ID);
		Assert.Equal(4, ItemsDataBase.Instance.GetItem("Xhp07").ItemsStock);
	}

	[Theory]
	[InlineData(GameMap.Map01, false, 9)]
	[InlineData(GameMap.Map07, true, 8)]
	public void StartGameWarnsOfAWeakGunThenTakesStamina(GameMap map, bool warned, int stamina)
	{
		SelectGunsUIState shop = ShopScene.Open(map);
		shop.OnClickStartGame();
		EngineHost.Run(1f);
		// The warning is the shop's 2ButtonMessage, answered by UIMessage's two-button prompt.
		Assert.Equal(warned, UIMessage.Instance.WemonConform.activeSelf);
		if (warned) UIMessage.Instance.OnWemonConform();
		// From the stamina of 10 shown untouched in the next test, Map01 takes 1 (leaving 9) and
		// Map07, after the warning, takes 2 (leaving 8).
		Assert.Equal(stamina, StaminaManager.Instance.Stamina);
		Assert.True(UIController.Instance.StateMachine.getState<ChatUIState>().isActived);
		Assert.False(shop.isActived);
	}

	[Fact]
	public void TheWarningShowsTheRecommendedGunAndShortStaminaOffersMore()
	{
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map02);
		shop.OnClickStartGame();
		EngineHost.Run(1f);
		// Cancelling the warning shows the recommended gun and takes no stamina.
		UIMessage.Instance.OnWemonCancel();
		Assert.Equal("Rifle02", shop.CurrentShowingItem.ID);
		Assert.Equal(10, StaminaManager.Instance.Stamina);

		// With all 10 stamina used, starting offers more stamina and keeps the shop open.
		StaminaManager.Instance.UseStamina(10);
		GameController.CurrentPlayingGameMap = System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map01);
		shop.OnClickStartGame();
		EngineHost.Run(1f);
		Assert.StartsWith("Next stamina in", UIMessage.Instance.ConformLabel.text);
		Assert.True(shop.isActived);

		// Back leaves the shop for the map screen.
		shop.OnClickBack();
		Assert.True(UIController.Instance.StateMachine.getState<MapUIState>().isActived);
		Assert.False(shop.isActived);
	}
}
