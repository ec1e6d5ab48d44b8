/*
 * WalletScene.Store puts the store screen under a UIController. The tests check GameController's
 * wallet, starting at 500 cash and 10 diamonds. A purchase asks for confirmation first, and one
 * the balance can't cover is refused while its prompt opens the store. Balances never go below
 * zero, and levels rise at exp thresholds. They also cover PlayerInfoWidget's animated counts and
 * buttons, name editing through PlayerWidget's UIInput, and PlayerInfo keeping and reporting the
 * best score and kills.
 */
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Xunit;

/// <summary>Test helper of the wallet, stamina and settings tests: screens as the scene holds them.</summary>
static class WalletScene
{
	/// <summary>UIController holding the store screen, started (made last: filling the screen's context makes one).</summary>
	public static IAPUIState Store()
	{
		IAPUIState store = World.Screen<IAPUIState>();
		store.transform.parent = World.Screen<UIController>().transform;
		// One frame starts both the UIController and the store screen.
		EngineHost.Step(0.1f);
		return store;
	}
}

public class WalletTests : World
{
	[Fact]
	public void Wallet_PurchaseConfirmsThenTakesThePriceAndRuns()
	{
		UIMessage msg = Messages();
		int ran = 0;
		GameController.PurchaseActionWithCash("Buy it?", 300, () => ran++);
		Assert.Equal("Buy it?", msg.ConformLabel.text);
		// Cancel runs nothing. The second, confirmed purchase runs once and takes 300 of 500, and
		// the 200 left is still there after Restart.
		msg.OnCancel();
		EngineHost.Run(1f);
		GameController.PurchaseActionWithCash("Buy it?", 300, () => ran++);
		msg.OnConform();
		Restart();

		Assert.Equal(1, ran);
		Assert.Equal(200u, GameController.PlayerCash);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PurchaseShortOfBalance_KeepsItRunsNothingAndThePromptOpensTheStore(bool cash)
	{
		UIMessage msg = Messages();
		IAPUIState store = WalletScene.Store();
		bool ran = false;
		// 501 cash is over 500, and 11 diamonds over 10. The first confirm brings the not-enough
		// prompt, the second opens the store, and neither balance moves.
		if (cash) GameController.PurchaseActionWithCash("Buy it?", 501, () => ran = true);
		else GameController.PurchaseActionWithDiamond("Buy it?", 11, () => ran = true, 0);
		Assert.Equal("Buy it?", msg.ConformLabel.text);
		msg.OnConform();
		EngineHost.Run(1f);
		Assert.Equal(Localization.Get(cash ? "NotEnoughCoins" : "NotEnoughDiamons"), msg.ConformLabel.text);
		Assert.False(store.isActived);
		msg.OnConform();

		Assert.False(ran);
		Assert.Equal(500u, GameController.PlayerCash);
		Assert.Equal(10u, GameController.PlayerDiamond);
		Assert.True(store.isActived);
	}

	[Fact]
	public void Balances_RefuseToGoBelowZero()
	{
		// A change that would go below zero is refused whole; exactly -500 is allowed and leaves
		// 0.
		Assert.False(GameController.PlusOrMinusPlayerCash(-501));
		Assert.False(GameController.PlusOrMinusPlayerDiamond(-11));
		Assert.True(GameController.PlusOrMinusPlayerCash(-500));
		Assert.Equal(0u, GameController.PlayerCash);
		Assert.Equal(10u, GameController.PlayerDiamond);
	}

	[Theory]
	[InlineData(99u, 1u)]
	[InlineData(100u, 2u)]
	[InlineData(650u, 4u)]
	public void Exp_RaisesTheLevelAtEachThreshold(uint exp, uint level)
	{
		// The threshold is crossed by the last single point: 99 stays at level 1, 100 reaches 2,
		// and 650 reaches 4.
		GameController.PlusPlayerExp((int)exp - 1);
		GameController.PlusPlayerExp(1);
		Assert.Equal(level, GameController.PlayerLevel);
	}

	static PlayerInfoWidget Widget()
	{
		GameObject go = new GameObject("PlayerInfo");
		go.SetActive(false);
		PlayerInfoWidget w = go.AddComponent<PlayerInfoWidget>();
		World.Fill(w);
		// The labels and the slider are added while inactive, so the widget finds them when it
		// starts.
		foreach (GameObject label in new[] { w.Cash, w.Diamond, w.ExpLabel }) label.AddComponent<UILabel>();
		w.Exp.AddComponent<UISlider>();
		go.SetActive(true);
		return w;
	}

	[Fact]
	public void PlayerInfoWidget_CountsAndFillsTheExpBarLevelByLevel()
	{
		GameController.PlusPlayerExp(150);
		PlayerInfoWidget w = Widget();
		UILabel cash = w.Cash.GetComponent<UILabel>(), exp = w.ExpLabel.GetComponent<UILabel>();
		UISlider bar = w.Exp.GetComponent<UISlider>();
		Assert.Equal("500", cash.text);
		Assert.Equal("2", w.LevelLabel.text);
		Assert.Equal("150/300", exp.text);
		// At level 2, which starts at 100, and with 300 next, 150 exp fills (150 - 100) / (300 -
		// 100) = 0.25 of the bar.
		Assert.Equal(0.25f, bar.value, 3);

		GameController.PlusOrMinusPlayerCash(100);
		GameController.PlusPlayerExp(200);
		EngineHost.Run(0.5f);
		// The counts animate, so after half a second the level still reads 2; another 11 s finish
		// the count.
		Assert.Equal("2", w.LevelLabel.text);
		EngineHost.Run(11f);

		Assert.Equal("600", cash.text);
		Assert.Equal("3", w.LevelLabel.text);
		Assert.Equal("350/600", exp.text);
		// 350 exp is level 3, which starts at 300, with 600 next: the bar is (350 - 300) / (600 -
		// 300) = 50/300.
		Assert.Equal(50f / 300f, bar.value, 3);
	}

	[Fact]
	public void PlayerInfoWidget_ButtonsOpenTheStoreAndTheStaminaOffer()
	{
		UIMessage msg = Messages();
		IAPUIState store = WalletScene.Store();
		PlayerInfoWidget w = Widget();
		w.OnDiamondButtonClick();
		StaminaManager.Instance.UseStamina(1);
		// With a point used, the stamina button brings the purchase offer, and the diamond button
		// opens the store.
		w.OnStaminaButtonClick();

		Assert.True(store.isActived);
		Assert.EndsWith(Localization.Get("msg-purchase-stamine-money"), msg.ConformLabel.text);
	}

	[Fact]
	public void PlayerWidget_EditsTheNameThroughTheInputOnItsObject()
	{
		GameController.PlayerName = "Ann";
		GameObject go = new GameObject("Name");
		go.SetActive(false);
		UIInput input = go.AddComponent<UIInput>();
		go.AddComponent<PlayerWidget>();
		go.SetActive(true);
		EngineHost.Step(0.1f);
		Assert.Empty(EngineHost.Exceptions);
		// On start the input is filled from PlayerName, and editing it writes back.
		Assert.Equal("Ann", input.value);
		input.value = "Bob";
		Assert.Equal("Bob", GameController.PlayerName);
	}

	[Fact]
	public void PlayerInfo_KeepsBestScoresAndKillsAndReportsThem()
	{
		PlayGamesPlatform.ReportedScores.Clear();
		Assert.NotNull(Singleton<SocialController>.Instance);
		EngineHost.Step(0.1f);
		Assert.NotNull(Singleton<PlayerInfo>.Instance);
		PlayerInfo.NormalModeBestScores = 50;
		// A lower score does not replace the best of 50.
		PlayerInfo.NormalModeBestScores = 40;
		PlayerInfo.ZombiesKilledInTotal++;
		Restart();

		Assert.Equal(50, PlayerInfo.NormalModeBestScores);
		Assert.Equal(1, PlayerInfo.ZombiesKilledInTotal);
		// After Restart both values are read back, and both are reported in this order.
		Assert.Equal(new[]
		{
			new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID_NORMAL_MODE", 50),
			new KeyValuePair<string, long>("YOUR_LEADERBOARD_ID_ZOMBIES_KILLED", 1),
		}, PlayGamesPlatform.ReportedScores);
	}
}
