/*
 * Builds the map screen in code and checks how chapter tables follow player progress: star
 * toggles, locked stages hidden and ignoring clicks, the table centred on the next stage,
 * switching between modes with the infinity best score, and friends' mission icons. OpenMap wires
 * chapter tables under parents named after their chapters, item templates from Item, the gun shop
 * and a UIController. It steps once so they start, then changes to MapUIState. Stage, Field and
 * Alpha read back what the created items hold. The constructor sets MissionManager.mIsDirty before
 * every test.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MapTests : World
{
	UIController ui;
	MapUIState map;

	public MapTests()
	{
		MissionManager.mIsDirty = true;
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		// GetComponent comes first because a GameObject always has a Transform and adding another
		// fails. For Transform this returns the existing one.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>A map item template as the scene's prefab holds it (active): three stars and a friends' widget.</summary>
	static T Item<T>() where T : AbstractMapUIItem
	{
		GameObject go = new GameObject("item");
		// The template stays inactive while its stars and friends widget are attached, so
		// activation wakes it with them already set.
		go.SetActive(false);
		T item = go.AddComponent<T>();
		FieldInfo stars = typeof(T).GetField("starsToggle", BindingFlags.Instance | BindingFlags.NonPublic);
		// A type without a starsToggle field gets no stars: GetField returns null and this step is
		// skipped.
		if (stars != null) stars.SetValue(item, new[] { Child<UIToggle>(go, "s1"), Child<UIToggle>(go, "s2"), Child<UIToggle>(go, "s3") });
		UIFacebookMapMission friends = Child<UIFacebookMapMission>(go, "friends");
		// Each of the two icons sits under its own parent, a or b. The friends tests check those
		// parents' active state.
		friends.facebookIcon = new[] { Child<UITexture>(Child<Transform>(friends.gameObject, "a").gameObject, "icon"), Child<UITexture>(Child<Transform>(friends.gameObject, "b").gameObject, "icon") };
		Fill(friends);
		Fill(item);
		go.SetActive(true);
		return item;
	}

	/// <summary>The map screen with its chapter tables (each under a parent named after its chapter) and the shop, opened.</summary>
	void OpenMap()
	{
		GameObject go = new GameObject("Map");
		go.SetActive(false);
		map = go.AddComponent<MapUIState>();
		map.normalWidget = Child<UIWidget>(go, "normal");
		map.infinityWidget = Child<UIWidget>(go, "infinity");
		// Chapter1 and Chapter2 tables sit under normalWidget and Infinity under infinityWidget,
		// each inside a parent named after its chapter, so their indices are 0, 1 and 2.
		map.chapterTables = new[] { "Chapter1", "Chapter2", "Infinity" }.Select(c => Child<UIGrid>(Child<Transform>(c == "Infinity" ? map.infinityWidget.gameObject : map.normalWidget.gameObject, c).gameObject, "table")).ToArray();
		map.mapItemPrefab = Item<MapUIItem>();
		map.infinityMapItemPrefab = Item<InfinityMapUIItem>();
		SelectGunsUIState shop = Screen<SelectGunsUIState>();
		ui = Screen<UIController>();
		go.transform.parent = ui.transform;
		shop.transform.parent = ui.transform;
		// One step lets the UI components start before the state change.
		EngineHost.Step(0.1f);
		ui.StateMachine.changeState<MapUIState>(true);
	}

	Transform Stage(int chapter, string name)
	{
		// Find looks only at direct children, so stage items must be children of the table with
		// names such as 001.
		return map.chapterTables[chapter].transform.Find(name);
	}

	static T Field<T>(Transform stage, string name)
	{
		AbstractMapUIItem item = stage.GetComponent<AbstractMapUIItem>();
		// Reads a private instance field from whichever item type is on the stage.
		return (T)item.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
	}

	static float Alpha(Transform stage)
	{
		return Field<UIWidget>(stage, "activeWidget").alpha;
	}

	[Fact]
	public void Map_ItemsShowStarsTablesCentreOnTheNextStageAClickOpensTheShop()
	{
		// MapValue 2 on Map01 must light two of the first item's three stars.
		System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map01).PlayerMap.MapValue = 2;
		OpenMap();
		Transform table = map.chapterTables[0].transform;

		Assert.Equal(new[] { "001", "002", "003" }, Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i).name));
		Assert.Equal(new[] { true, true, false }, Stage(0, "001").GetComponentsInChildren<UIToggle>().Select(t => t.value));
		Assert.NotEqual(0f, table.localPosition.x);
		// The table is shifted so that stage 002 sits at the centre: its x is the negative of
		// 002's local x.
		Assert.Equal(-Stage(0, "002").localPosition.x, table.localPosition.x);

		// Clicking 002 makes Map02 the current map and moves to the shop state.
		Stage(0, "002").gameObject.SendMessage("OnClick");
		Assert.Equal(GameMap.Map02, GameController.CurrentPlayingGameMap.Map);
		Assert.IsType<SelectGunsUIState>(ui.StateMachine.currentState);
	}

	[Fact]
	public void LockedStage_HiddenAndIgnoresClicks_WinningTheLastOpenStageOpensIt()
	{
		OpenMap();
		// With no progress only 001 shows, at alpha 1, and 002 has alpha 0. A click on 002 changes
		// neither the current map nor the state.
		Assert.Equal(1f, Alpha(Stage(0, "001")));
		Assert.Equal(0f, Alpha(Stage(0, "002")));
		Stage(0, "002").gameObject.SendMessage("OnClick");
		Assert.Null(GameController.CurrentPlayingGameMap);
		Assert.IsType<MapUIState>(ui.StateMachine.currentState);

		// After MapValue 1 on Map01 and a restart, 002 shows and 003 stays hidden.
		System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map01).PlayerMap.MapValue = 1;
		Restart();
		OpenMap();
		Assert.Equal(1f, Alpha(Stage(0, "002")));
		Assert.Equal(0f, Alpha(Stage(0, "003")));
	}

	[Fact]
	public void ModeToggles_SwitchTheModes_TheInfinityItemShowsTheBestScore()
	{
		// With Map07 current, the map opens with the infinity widget active.
		GameController.CurrentPlayingGameMap = System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map07);
		OpenMap();
		Assert.True(map.infinityWidget.gameObject.activeSelf);
		Assert.False(map.normalWidget.gameObject.activeSelf);

		UIToggle normal = Child<UIToggle>(map.gameObject, "normalTab");
		UIToggle infinity = Child<UIToggle>(map.gameObject, "infinityTab");
		// Both tabs share group 1, so clicking normal turns infinity off, and each onChange calls
		// its mode method.
		normal.group = infinity.group = 1;
		infinity.startsActive = true;
		EventDelegate.Add(normal.onChange, map.ChangeToNormalMode);
		EventDelegate.Add(infinity.onChange, map.ChangeToInfinityMode);
		EngineHost.Step(0.1f);
		normal.SendMessage("OnClick");
		Assert.True(map.normalWidget.gameObject.activeSelf);
		Assert.False(map.infinityWidget.gameObject.activeSelf);

		// MapValue on Map07 is set after the map is open, yet the first infinity item's bestScore
		// label must read 1234 without another step.
		System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map07).PlayerMap.MapValue = 1234;
		Assert.Equal("1234", Field<UILabel>(Stage(2, "001"), "bestScore").text);
		Assert.Equal(0, GameController.ChapterUnlockIndex["Infinity"].CurrentUnlockIndex);
	}

	[Fact]
	public void FriendsWidget_ShowsItsMapsFriendsMissions()
	{
		foreach (string id in new[] { "1", "2", "3" }) MissionManager.NewFacebookMission(id, "Friend " + id);
		// All three friend missions are moved to Map02, so stage 002's widget must show both icons
		// and its more marker, while 001 shows none.
		foreach (GameMapModel m in GameController.GameMaps) MissionManager.GetGameMapFacebookMissions(m.Map).ForEach(f => f.map = GameMap.Map02);
		OpenMap();
		UIFacebookMapMission two = Stage(0, "002").GetComponentInChildren<UIFacebookMapMission>();
		UIFacebookMapMission one = Stage(0, "001").GetComponentInChildren<UIFacebookMapMission>();

		Assert.True(two.facebookIcon.All(i => i.transform.parent.gameObject.activeSelf));
		Assert.True(two.more.enabled);
		Assert.DoesNotContain(one.facebookIcon, i => i.transform.parent.gameObject.activeSelf);
		Assert.False(one.more.enabled);
		// No exception whose stack passes through UIFacebookMapMission is allowed.
		Assert.DoesNotContain(EngineHost.Exceptions, e => e.StackTrace.Contains("UIFacebookMapMission"));
	}
}
