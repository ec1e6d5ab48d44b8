/*
 * Checks the round's results screen: Stage.Build makes a stage, EngineHost's clock runs it until
 * GameOverUIState shows, and the tests read its widgets. They also check the saved map value, the
 * Everyplay metadata and the Chartboost requests it leaves behind.
 */
using System;
using UnityEngine;
using Xunit;

public class ResultsTests : World
{
	// 85, 95, 50 and 40 of the building's 100 health; without a building (-1) the 2 lives left.
	[Theory]
	[InlineData(85f, 2)]
	[InlineData(95f, 3)]
	[InlineData(50f, 1)]
	[InlineData(40f, 0)]
	[InlineData(-1f, 2)]
	public void Results_VictoryStarsFromTheDefenceBuildingElseTheLives(float health, int stars)
	{
		GamingManager gm = Stage.Build(GameMap.Map01, health >= 0f);
		// A one-second limit with a six-second run lets the round end by time, so a victory is
		// reached without any kills.
		gm.timeLimit = 1f;
		gm.Life = 2;
		// Damage of 100 - health leaves the building at that health, for example 100 - 85 = 15
		// damage leaves 85.
		if (health >= 0f) gm.defenceBuildingHandler.Damage(100f - health);
		EngineHost.Run(6f);
		GameOverUIState results = Stage.Results;
		Assert.True(results.victoryWidget.gameObject.activeSelf);
		// The star count is the number of result toggles switched on, and the same count is saved
		// as the map's value and sent as Everyplay metadata.
		Assert.Equal(stars, Array.FindAll(results.resultStars, t => t.value).Length);
		Assert.Equal(stars, System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map01).PlayerMap.MapValue);
		Assert.Equal(stars, Everyplay.Metadata["result_stars"]);
		Assert.Contains("showInterstitial:game_result", ChartboostSDK.Chartboost.Requests);
	}

	[Fact]
	public void Revive_CountdownPausedAt2sReachesTheLoss3sAfterResuming()
	{
		// A stock of one revive item is what the "x1" label shows.
		ItemsDataBase.Instance.GetItem(GameOverUIState.ReviveItemID).ItemsStock = 1;
		Stage.Build(GameMap.Map01).Life = 0;
		EngineHost.Run(2f);
		GameOverUIState results = Stage.Results;
		Assert.Equal("x1", results.revivieNowCountLabel.text);
		// The five seconds spent paused must not count, so the loss shows between 2.9 s and 3.1 s
		// after resuming.
		EngineHost.Pause(true);
		EngineHost.Run(5f);
		EngineHost.Pause(false);
		EngineHost.Run(2.9f);
		Assert.False(results.loseWidget.gameObject.activeSelf);
		EngineHost.Run(0.2f);
		Assert.True(results.loseWidget.gameObject.activeSelf);
	}

	[Fact]
	public void Revive_UsesTheItemAndTheRoundGoesOn()
	{
		GamingManager gm = Stage.Build(GameMap.Map01);
		// Destroying the building ends the round; the revive then restores it to full health and
		// returns to the playing screen.
		gm.defenceBuildingHandler.Damage(100f);
		EngineHost.Run(1f);
		Stage.Results.OnReviveButtonClicked();
		EngineHost.Run(6f);
		Assert.Equal(2, ItemsDataBase.Instance.GetItem(GameOverUIState.ReviveItemID).ItemsStock);
		Assert.True(gm.IsPlaying);
		Assert.Equal(100f, gm.defenceBuildingHandler.CurrentHealth);
		Assert.True(UIController.Instance.StateMachine.getState<GamingUIState>().isActived);
	}

	[Fact]
	public void InfinityLoss_TheScoreIsTheMapsValueAndTheBestScore()
	{
		GamingManager gm = Stage.Build(GameMap.Map07);
		EngineHost.Run(0.5f);
		// Killing one zombie gives the infinity score of 10, which is stored as the map's value
		// and as the infinity best, while the normal best stays 0.
		Stage.Handler(GlobalKeys.EnemyTag, "Zombie").Damage(100f);
		gm.defenceBuildingHandler.Damage(100f);
		EngineHost.Run(6f);
		Assert.True(Stage.Results.inifinityLoseWidget.gameObject.activeSelf);
		Assert.Equal(10, System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map07).PlayerMap.MapValue);
		Assert.Equal(10, PlayerInfo.InfinityModeBestScores);
		Assert.Equal(0, PlayerInfo.NormalModeBestScores);

		// The map button loads the UI scene within three seconds.
		Stage.Results.OnMapButtonClicked();
		EngineHost.Run(3f);
		Assert.Equal(GameScene.UI.ToString(), Application.loadedLevelName);
	}
}
