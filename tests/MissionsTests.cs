/*
 * Checks the mission manager: each test seeds saved mission flags, cash or friends, reaches the
 * per-map active lists through MissionManager.Instance, and drives them with the static report,
 * complete, skip and reset calls. The asserts then read the same list objects back, along with the
 * player's cash and the drop-down message. The constructor and RestartGame set
 * MissionManager.mIsDirty, so the next Instance access finds the manager anew instead of reusing
 * one from an earlier run. SavedActive must run before a map's list is first read, because the
 * tests expect those saved flags to choose that map's missions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionsTests : World
{
	public MissionsTests()
	{
		MissionManager.mIsDirty = true;
	}

	/// <summary>The game closed and started again: the manager is found anew, as on a fresh start.</summary>
	internal static void RestartGame()
	{
		Restart();
		// Set after Restart, so the flag applies to the restarted world and is not lost to it.
		MissionManager.mIsDirty = true;
	}

	/// <summary>The missions a last run left active on a map, saved as MissionModel saves them.</summary>
	internal static void SavedActive(string map, params string[] missions)
	{
		// Each key is map, then mission name, then "Active", for example
		// "Map01KillAnyZombiesCountInOneGameActive" in the "Missions" document.
		foreach (string m in missions) xDataPrefs.Set("Missions", map + m + "Active", true);
	}

	static IEnumerable<FacebookMissionModel> Friends()
	{
		// Flattens every map's friend missions into one sequence, so Single and Empty in the
		// friends test count across all maps at once.
		return GameController.GameMaps.SelectMany(m => MissionManager.GetGameMapFacebookMissions(m.Map));
	}

	[Fact]
	public void Missions_ReportsCompleteOneThatPaysAndShowsItsDropDown()
	{
		UIMessage msg = Messages();
		SavedActive("Map01", "KillAnyZombiesCountInOneGame", "KillAnyZombiesCountInInAllGame", "ProtectAnySurvivorsCountInAllGame");
		// The list is kept and read again after the calls, so the asserts prove Complete and Skip
		// write into this same list and do not hand out a new one.
		List<MissionModel> active = MissionManager.Instance[GameMap.Map01];
		MissionModel kill = active[0];
		// Twenty single kills take both kill missions to 20. After the one-game mission completes,
		// its replacement sits in slot 0 at 0, which gives {0, 20, 0} with the survivor mission
		// still untouched.
		for (int i = 0; i < 20; i++) MissionManager.SimpleReportEnemyKills(GameMap.Map01, 1, false);
		MissionModel next = MissionManager.Complete(kill);

		Assert.StartsWith("Kill 20 zombies in one game", msg.DropDownMessageLabel.text);
		Assert.Equal(700u, GameController.PlayerCash);
		Assert.Same(next, active[0]);
		Assert.False(kill.Active);
		Assert.Equal(new[] { 0, 20, 0 }, active.Select(m => m.Current));
	}

	[Fact]
	public void EachMapHasThreeActiveMissions_TheSameAfterARestart()
	{
		// Each map's missions become sorted Description + SpecifyName keys, so the before and
		// after comparison ignores slot order.
		var before = GameController.GameMaps.Select(m => MissionManager.Instance[m.Map].Select(x => x.Description + x.SpecifyName).OrderBy(s => s).ToArray()).ToArray();
		RestartGame();
		var after = GameController.GameMaps.Select(m => MissionManager.Instance[m.Map].Select(x => x.Description + x.SpecifyName).OrderBy(s => s).ToArray()).ToArray();

		// Distinct() returning 3 means each map holds three different missions, not three copies
		// of one.
		Assert.All(before, a => Assert.Equal(3, a.Distinct().Count()));
		Assert.Equal(before, after);
	}

	[Fact]
	public void Reports_AdvanceOnlyMatchingMissions_ANewGameResetsOneGameCounts()
	{
		SavedActive("Map02", "KillSpecifyZombiesCountInOneGameZombieBrute", "HeadShotKillAnyZombiesCountInInAllGame", "ProtectSpecifySurvivorsCountInAllGameSurvivor");
		List<MissionModel> active = MissionManager.Instance[GameMap.Map02];
		// The runner kill matches neither kill mission. The brute headshot advances both the brute
		// mission and the headshot mission. The farmer save skips the Survivor mission, and the
		// survivor save advances it, which gives {1, 1, 1}.
		MissionManager.SimpleReportEnemyKills(GameMap.Map02, 1, false, "ZombieRunner");
		MissionManager.SimpleReportEnemyKills(GameMap.Map02, 1, true, "ZombieBrute");
		MissionManager.SimpleReportSurvivorSaves(GameMap.Map02, 1, "Farmer");
		MissionManager.SimpleReportSurvivorSaves(GameMap.Map02, 1, "Survivor");
		Assert.Equal(new[] { 1, 1, 1 }, active.Select(m => m.Current));

		// Only the one-game mission (slot 0) goes back to 0; the all-game counts survive a new
		// game.
		MissionManager.ResetInOneGameMission(GameMap.Map02);
		Assert.Equal(new[] { 0, 1, 1 }, active.Select(m => m.Current));
	}

	[Fact]
	public void Skip_ShortOfCashChangesNothing_ElseCostsThePriceAndFillsTheSlot()
	{
		List<MissionModel> active = MissionManager.Instance[GameMap.Map03];
		MissionModel first = active[1];
		int price = first.CurrentSkipPrice;
		// Adds price - 1 - cash, which leaves cash one short of the price. For example, cash 700
		// and price 300 adds -401 and leaves 299.
		GameController.PlusOrMinusPlayerCash(price - 1 - (int)GameController.PlayerCash);
		bool ok;
		// When short of cash, Skip returns the same model with ok false and changes nothing.
		Assert.Same(first, MissionManager.Skip(first, out ok));
		Assert.False(ok);
		Assert.Same(first, active[1]);
		Assert.True(first.Active);
		Assert.Equal((uint)price - 1, GameController.PlayerCash);

		// One more brings cash to exactly the price, so the skip succeeds and leaves 0.
		GameController.PlusOrMinusPlayerCash(1);
		MissionModel next = MissionManager.Skip(first, out ok);
		Assert.True(ok);
		Assert.Same(next, active[1]);
		Assert.NotSame(first, next);
		Assert.False(first.Active);
		Assert.Equal(0u, GameController.PlayerCash);
	}

	[Fact]
	public void FriendsMissions_ComeBackAfterARestart_ASavedFriendLeaves()
	{
		// "42" is the friend id that ReportFacebookFriendSaved later uses to find Ann's mission.
		MissionManager.NewFacebookMission("42", "Ann");
		RestartGame();
		Assert.Equal("Ann", Friends().Single().FacebookName);

		UIMessage msg = Messages();
		MissionManager.ReportFacebookFriendSaved("42");
		RestartGame();

		Assert.Equal("You saved your friend Ann!", msg.DropDownMessageLabel.text);
		Assert.Empty(Friends());
	}

	[Fact]
	public void DuplicateManager_GoesWithItsScene()
	{
		MissionManager kept = MissionManager.Instance;
		// A second manager on its own object; loading Stage01 and stepping once must destroy this
		// copy and keep the instance.
		GameObject copy = new GameObject("MissionManager");
		copy.AddComponent<MissionManager>();
		Application.LoadLevel("Stage01");
		EngineHost.Step(0.1f);

		// Unity's overloaded == reports a destroyed object as null even though the C# reference
		// remains.
		Assert.True(copy == null);
		Assert.True(kept != null);
	}
}
