/*
 * Covers TrialGunManager. On reopening the shop, a gun is offered for a free try and is equipped
 * for one game, after which the previous gun comes back, and a half-price offer follows. The trial
 * gun is picked from unbought secondary guns and RPGs and saved under "Trial". It is redrawn by
 * the date NetworkTime reports, and a reminder is scheduled on quit. Now fixes that reported time.
 */
using System;
using System.Text;
using UnityEngine;
using Xunit;

public class TrialGunTests : World
{
	/// <summary>The time server answers with this moment.</summary>
	static void Now(DateTime utc)
	{
		// Reset forces a new query. The web handler answers any request with utc's Unix seconds,
		// Run starts the query, and 0.2 s of frames let it finish.
		NetworkTime.Reset();
		EngineHost.WebHandler = (url, body) => Encoding.UTF8.GetBytes(new DateTimeOffset(utc).ToUnixTimeSeconds().ToString());
		NetworkTime.Run(null);
		EngineHost.Run(0.2f);
	}

	[Fact]
	public void TrialGunTriedForAGameThenOfferedForSale()
	{
		ShopScene.Trial("Rifle02", ItemTypes.SecondaryGun);
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		Assert.False(UIMessage.Instance.WemonConform.activeSelf);
		// The try offer is not shown on first opening; leaving and reopening the shop brings it.
		shop.OnClickBack();
		UIController.Instance.StateMachine.changeState<SelectGunsUIState>(true);
		Assert.Equal("Try the Rifle02 free in your next game?", UIMessage.Instance.WemonConformLabel.text);
		UIMessage.Instance.OnWemonConform();
		Assert.Equal("Rifle02", shop.CurrentShowingItem.ID);
		Assert.True(ShopScene.Gun("Rifle02").IsEquiped);
		// The gun that was equipped before is kept, so it can be restored once the trial ends.
		Assert.Equal("Rifle01", TrialGunManager.Instance.TrialGun.PreviousEquiedID);

		// The result screens count a game played with it.
		TrialGunManager.Instance.TrialGun.RemainCount--;
		// Once RemainCount drops, the previously equipped Rifle01 is back.
		Assert.True(ShopScene.Gun("Rifle01").IsEquiped);
		shop.OnClickBack();
		// Six seconds after leaving, the half-price offer appears. Accepting opens the shop on
		// Rifle02, and a second later EmptyScene is loaded.
		EngineHost.Run(6f);
		Assert.Equal("Liked the Rifle02? It is half price today.", UIMessage.Instance.WemonConformLabel.text);
		UIMessage.Instance.OnWemonConform();
		Assert.True(shop.isActived);
		Assert.Equal("Rifle02", shop.CurrentShowingItem.ID);
		EngineHost.Run(1f);
		Assert.Equal("EmptyScene", Application.loadedLevelName);
	}

	[Fact]
	public void TheTrialGunIsPickedFromUnboughtSecondaryGunsAndRPGs()
	{
		ShopScene.Gun("Rifle02").Purchase();
		ShopScene.Gun("Rifle03").Purchase();
		TrialGunModel trial = TrialGunManager.Instance.TrialGun;
		// With Rifle02 and Rifle03 bought, Rocket02 is the only candidate left, and the pick is
		// saved under "Trial".
		Assert.Equal("Rocket02", trial.ID);
		Assert.Equal(ItemTypes.RPG, trial.Type);
		Assert.Equal("Rocket02", xDataPrefs.GetClassInstance<TrialGunModel>("Trial").ID);
	}

	[Theory]
	[InlineData("2024-12-30", "2025-01-01", true)]
	[InlineData("2024-12-31", "2024-12-31", false)]
	public void TheTrialGunChangesOnceItsDayComesAcrossTheYearsEnd(string picked, string now, bool redrawn)
	{
		// Date is the day after the pick at 09:00, and the server reports 20:00 UTC on now. From
		// 2024-12-30, Date is 12-31 09:00 and now 2025-01-01 has passed it, so the gun is redrawn.
		// From 2024-12-31, Date is 2025-01-01 09:00, not yet reached on 12-31, so the gun is kept.
		DateTime date = DateTime.Parse(picked).AddDays(1).AddHours(9);
		var t = new TrialGunModel { ID = "Rifle02", Type = ItemTypes.SecondaryGun, Date = date, RemainCount = 1 };
		xDataPrefs.SetClassInstance("Trial", t);
		Now(DateTime.SpecifyKind(DateTime.Parse(now).AddHours(20), DateTimeKind.Utc));
		TrialGunModel trial = TrialGunManager.Instance.TrialGun;
		Assert.Equal(redrawn, trial.Date != date);
		// A start that ends with no quit keeps the day's gun too.
		Restart();
		Assert.Equal(trial.Date, TrialGunManager.Instance.TrialGun.Date);
	}

	[Fact]
	public void OnceEveryTrialGunIsBought_AnOwnedOneIsPicked()
	{
		foreach (string id in new[] { "Rifle02", "Rifle03", "Rocket02" }) ShopScene.Gun(id).Purchase();
		// When every candidate is bought, the pick falls on one already purchased.
		Assert.True(TrialGunManager.Instance.TrialGun.IsPurchased);
	}

	[Fact]
	public void TheTrialGunIsHalfPriceTruncatedAndStaysEquippedOnceBought()
	{
		ShopScene.Trial("Rocket02", ItemTypes.RPG);
		GameController.PlusPlayerExp(100);
		GameController.PlusOrMinusPlayerCash(1000);
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		shop.rpgToggle.gameObject.SendMessage("OnClick");
		shop.RightButton.gameObject.SendMessage("OnClick");
		EngineHost.Run(1f);
		Assert.Equal(612, shop.CashPriceTween.value);
		Assert.Equal(12, shop.DiamondPriceTween.value);
		Assert.True(shop.TryButton.gameObject.activeSelf);
		shop.OnClickTry();
		shop.OnPurchaseWithCash();
		ShopScene.Yes();
		// Starting cash 500 + 1000 = 1500, less the 612 shown, leaves 888; the bought gun stays
		// equipped after its game.
		Assert.Equal(888u, GameController.PlayerCash);
		TrialGunManager.Instance.TrialGun.RemainCount--;
		Assert.True(ShopScene.Gun("Rocket02").IsEquiped);
	}

	[Fact]
	public void TheTriedGunIsRememberedWhenTheGameIsLeftAndTheReminderSentOnce()
	{
		ShopScene.Trial("Rifle02", ItemTypes.SecondaryGun);
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		shop.RightButton.gameObject.SendMessage("OnClick");
		shop.OnClickTry();
		string[] sent = Array.FindAll(DeveloperScriptsTests.LogOf(() =>
		{
			EngineHost.Pause(true);
			EngineHost.Quit();
		}), line => line.StartsWith("Notification at "));
		Assert.Single(sent);
		// The reminder is stamped with the trial gun's Date in yyyy-MM-dd HH:mm:ss, followed by a
		// colon.
		Assert.StartsWith("Notification at " + TrialGunManager.Instance.TrialGun.Date.ToString("yyyy-MM-dd HH:mm:ss") + ":", sent[0]);

		Restart();
		// After a restart the tried gun is still equipped, and after one game Rifle01 returns.
		Assert.True(ShopScene.Gun("Rifle02").IsEquiped);
		TrialGunManager.Instance.TrialGun.RemainCount--;
		Assert.True(ShopScene.Gun("Rifle01").IsEquiped);
	}
}
