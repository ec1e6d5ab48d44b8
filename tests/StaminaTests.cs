/*
 * Exercises StaminaManager. Spending is refused when too few points are left, and the cost popup
 * and slider show each change. A point comes back every 1200 seconds, counted from
 * StaminaStartingRecoveryTime, while running, after a pause or after a restart. Refills can be
 * bought for diamonds or through the store, and one notification is scheduled on pause when
 * stamina is below full. The tests pass time by moving StaminaStartingRecoveryTime back instead of
 * waiting.
 */
using System;
using IAP;
using UnityEngine;
using Xunit;

public class StaminaTests : World
{
	[Fact]
	public void Stamina_UseShowsTheCostAndAPointComesBackAfter1200s()
	{
		CostStaminaEvent cost = Screen<CostStaminaEvent>();
		StaminaSlider slider = Screen<StaminaSlider>();
		StaminaManager sm = StaminaManager.Instance;
		Assert.True(sm.UseStamina(3));
		// From a full 10, spending 3 leaves 7, so a cost of 8 is refused and the label keeps "-3".
		Assert.False(sm.UseStamina(8));
		Assert.Equal("-3", cost.StaminaCostLabel.text);
		Assert.True(cost.gameObject.activeSelf);
		// Moving the start back 1200 s makes one point due on the next frame: 7 + 1 = 8, and the
		// next interval starts almost whole.
		sm.StaminaStartingRecoveryTime = sm.StaminaStartingRecoveryTime.AddSeconds(-1200);
		EngineHost.Step(0.1f);

		Assert.Equal(8, sm.Stamina);
		Assert.Equal(8, slider.GetComponentInChildren<TweenLong>().value);
		Assert.InRange(sm.SecondsLeft, 1190f, 1200f);
	}

	[Fact]
	public void ADestroyedCostPopupHearsNoMoreCosts()
	{
		CostStaminaEvent cost = Screen<CostStaminaEvent>();
		UILabel label = cost.StaminaCostLabel;
		UnityEngine.Object.Destroy(cost.gameObject);
		EngineHost.Step(0.1f);
		StaminaManager.Instance.UseStamina(2);
		Assert.NotEqual("-2", label.text);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TimeAway_GivesPointsBackAndKeepsTheRemainder(bool restart)
	{
		StaminaManager sm = StaminaManager.Instance;
		sm.UseStamina(3);
		// After 2500 s away, 7 + 2 points = 9, and 2500 - 2400 = 100 s of the next interval have
		// passed, leaving about 1100 s.
		sm.StaminaStartingRecoveryTime = sm.StaminaStartingRecoveryTime.AddSeconds(-2500);
		if (restart)
		{
			Restart();
		}
		else
		{
			EngineHost.Pause(true);
			EngineHost.Pause(false);
		}

		Assert.Equal(9, StaminaManager.Instance.Stamina);
		Assert.InRange(StaminaManager.Instance.SecondsLeft, 1095f, 1100.5f);
	}

	[Fact]
	public void StaminaItem_RefillsFor200DiamondsExactly()
	{
		UIMessage msg = Messages();
		// 10 starting diamonds + 240 = 250, so paying exactly 200 leaves the 50 checked below.
		GameController.PlusOrMinusPlayerDiamond(240);
		StaminaManager.Instance.UseStamina(4);
		StaminaItem item = Screen<StaminaItem>();
		EngineHost.Step(0.1f);
		Assert.Equal("200", item.PriceLabel.text);
		item.SendMessage("OnClick");
		msg.OnConform();

		Assert.Equal(10, StaminaManager.Instance.Stamina);
		Assert.Equal(50u, GameController.PlayerDiamond);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RefillThroughTheStore_FillsOnlyWhenPaid(bool paid)
	{
		UIMessage msg = Messages();
		// The product is sold only through this offer's own purchase (with a callback), not listed.
		global::Start.Boot().GetComponent<IAPInitialize>().iapList.Find(p => p.SKU == IAPSKU.RecoverStamina).Invisible = true;
		EngineHost.Run(3f);
		if (paid) OnePF.OpenIAB.StandInStore.SetPaid("recoverstamina");
		StaminaManager.Instance.UseStamina(2);
		StaminaManager.Instance.ShowPurchaseStamina("Out of stamina");
		Assert.Contains("Out of stamina\n", msg.ConformLabel.text);
		msg.OnConform();
		EngineHost.Run(3f);

		// Unpaid, stamina stays at 10 - 2 = 8 and the failure alert is left showing.
		Assert.Equal(paid ? 10 : 8, StaminaManager.Instance.Stamina);
		Assert.Equal(!paid, msg.Alert.activeSelf);
	}

	[Theory]
	[InlineData(0, 0)]
	[InlineData(3, 1)]
	public void PauseBelowFull_SchedulesOneFullStaminaNotification(int used, int scheduled)
	{
		StaminaManager.Instance.UseStamina(used);
		string[] sent = Array.FindAll(DeveloperScriptsTests.LogOf(() =>
		{
			EngineHost.Pause(true);
			EngineHost.Quit();
		}), line => line.StartsWith("Notification at "));

		Assert.Equal(scheduled, sent.Length);
		if (scheduled > 0)
		{
			// Substring(16, 19) skips the 16-character "Notification at " prefix and reads the
			// "yyyy-MM-dd HH:mm:ss" stamp; with 3 points used, full stamina is 3 × 1200 = 3600 s
			// ahead.
			Assert.InRange((DateTime.Parse(sent[0].Substring(16, 19)) - DateTime.Now).TotalSeconds, 3590, 3600);
		}
	}
}
