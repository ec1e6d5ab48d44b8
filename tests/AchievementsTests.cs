using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class AchievementsTests : World
{
	public AchievementsTests()
	{
		MissionManager.mIsDirty = true;
		Messages();
		PlayGamesPlatform.ReportedProgress.Clear();
		SignIn();
	}

	static void SignIn()
	{
		PlayGamesPlatform.StandInSignInSucceeds = true;
		_ = Singleton<SocialController>.Instance;
		EngineHost.Step(0.1f);
	}

	static void Kills(int count, bool isHeadShot, string name)
	{
		for (int i = 0; i < count; i++) MissionManager.SimpleReportEnemyKills(GameMap.Map04, 1, isHeadShot, name);
	}

	static string[] Reported()
	{
		return PlayGamesPlatform.ReportedProgress.Select(p => p.Key).ToArray();
	}

	[Fact]
	public void Achievements_AReachedOneIsReportedOnce()
	{
		Kills(11, false, "Zombie");
		MissionsTests.RestartGame();
		SignIn();
		Kills(1, false, "Zombie");

		Assert.Equal(new[] { "ACH_KILL_10" }, Reported());
	}

	[Fact]
	public void OneReachedWhileSignedOut_IsSentOnceByTheNextReportAfterASignIn()
	{
		PlayGamesPlatform.Instance.SignOut();
		PlayGamesPlatform.StandInSignInSucceeds = false;
		Kills(11, false, "Zombie");
		Assert.Empty(Reported());

		PlayGamesPlatform.StandInSignInSucceeds = true;
		new GameObject("button").AddComponent<AchievementButton>().SendMessage("OnClick");
		Kills(2, false, "Zombie");
		Assert.Equal(new[] { "ACH_KILL_10" }, Reported());
	}

	[Fact]
	public void Counts_MatchTypeAndName_ANewGameResetsOneGameCounts()
	{
		Kills(49, false, "ZombieBrute");
		MissionManager.ResetInOneGameMission(GameMap.Map04);
		Kills(24, true, "ZombieRunner");
		for (int i = 0; i < 5; i++) MissionManager.SimpleReportSurvivorSaves(GameMap.Map04, 1, i < 2 ? "Survivor" : "Farmer");

		Assert.Equal(new[] { "ACH_KILL_10", "ACH_RUNNER_20", "ACH_SAVE_5" }, Reported());
	}
}
