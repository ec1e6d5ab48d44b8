/*
 * Builds stages in code and checks how a round runs. Stage puts together what a stage scene holds:
 * the player with its camera and four numbered weapons, the GamingManager, an optional defence
 * building, and the playing and results screens under one UI root. PlayWith goes through the shop
 * and the chat before it builds. RoundTests then drive that stage on EngineHost's clock to check
 * scene loading and fades, wave timing, cut-scene holds, victory types and the gatling gun.
 * Objects are kept inactive while their fields are set and activated afterwards, so their start-up
 * code sees the filled fields.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;

/// <summary>Test helper: a stage as its scene would hold it (player, defence building, manager, screens).</summary>
static class Stage
{
	public static GamingManager Build(GameMap map, bool building = true)
	{
		// The current map must be set before anything else, because the stage's objects read it
		// when they start.
		GameController.CurrentPlayingGameMap = System.Array.Find(GameController.GameMaps, g => g.Map == map);
		Everyplay.StandInReset();
		EveryplayManager.Instance = null;
		GameObject player = new GameObject("Player");
		player.AddComponent<vp_FPPlayerEventHandler>();
		GameObject camera = new GameObject("Camera", typeof(Camera), typeof(FPSCamera));
		// The camera sits one unit up under the player, and every weapon is parented under it.
		camera.transform.parent = player.transform;
		camera.transform.position = Vector3.up;
		Weapon<FPSWeaponShooter>("1SniperRifle", camera);
		Weapon<FPSWeaponShooter>("2SecondaryGun", camera);
		// The RPG shooter gets a child named hjt_tou.
		new GameObject("hjt_tou").transform.parent = Weapon<RocketShooter>("3RPG", camera).transform;
		Weapon<FPSWeaponShooter>("4GatlingGun", camera);
		// The gatling gun is listed as an item weapon, and the gatling test shows the next-weapon
		// switch passing over it.
		player.AddComponent<vp_FPWeaponHandler>().ItemWeapons.Add("4GatlingGun");
		MobileFPSInput input = player.AddComponent<MobileFPSInput>();
		GamingManager gm = new GameObject("GamingManager").AddComponent<GamingManager>();
		if (building) Handler(GlobalKeys.DefenceBuildingTag, "DefenceBuilding");
		GameObject ui = new GameObject("UI");
		// The UI root stays inactive until both screens and their tweeners are wired, so
		// UIController starts with them in place.
		ui.SetActive(false);
		ui.AddComponent<UIController>();
		// "input" is passed so the blank child made by the fill is removed, because play.input is
		// set on the next line.
		GamingUIState play = Screen<GamingUIState>(ui.transform, "input");
		play.input = input;
		play.gatlingGunUITweener = play.gatlingGunButton.AddComponent<TweenRotation>();
		GameOverUIState over = Screen<GameOverUIState>(ui.transform);
		over.ResultUIPanelTweener = over.ContinueButton.gameObject.AddComponent<TweenPosition>();
		GameObject stars = over.MapButton.gameObject;
		// Three toggles on the map button's object serve as the result stars that ResultsTests
		// counts.
		over.resultStars = new[] { stars.AddComponent<UIToggle>(), stars.AddComponent<UIToggle>(), stars.AddComponent<UIToggle>() };
		ui.SetActive(true);
		return gm;
	}

	/// <summary>The player equips a gun in the shop (buying it first when it isn't theirs), starts the game and goes on past the chat; then the stage as its scene holds it.</summary>
	public static GamingManager PlayWith(string id)
	{
		GameController.PlusOrMinusPlayerCash(5000);
		GameController.PlusOrMinusPlayerDiamond(100);
		SelectGunsUIState shop = ShopScene.Open(GameMap.Map01);
		GunModel gun = ShopScene.Gun(id);
		// gun.Type is cast to an index into sniper, secondary and RPG, the same order in which
		// ShopScene.Gun searches types 0 to 2.
		new[] { shop.sniperRiftToggle, shop.secondaryToggle, shop.rpgToggle }[(int)gun.Type].gameObject.SendMessage("OnClick");
		while (shop.CurrentShowingItem.ID != id) shop.RightButton.gameObject.SendMessage("OnClick");
		// Only a gun the player doesn't own is bought and confirmed; an owned one is equipped
		// directly.
		if (!gun.IsPurchased)
		{
			shop.OnPurchaseWithCash();
			ShopScene.Yes();
		}
		shop.OnClickEquip();
		shop.OnClickStartGame();
		EngineHost.Run(1f);
		// After the chat's continue, two seconds let the stage scene load, and then the stage
		// objects are built on top of it.
		UIController.Instance.StateMachine.getState<ChatUIState>().OnContinueButtonClicked();
		EngineHost.Run(2f);
		return Build(GameMap.Map01);
	}

	/// <summary>One of the player's weapons under its camera: its magazine, scope, shooter and shot.</summary>
	public static T Weapon<T>(string name, GameObject camera, int ammo = 30) where T : FPSWeaponShooter
	{
		GameObject gun = new GameObject(name);
		gun.transform.parent = camera.transform;
		vp_FPWeapon weapon = gun.AddComponent<vp_FPWeapon>();
		// The gun starts with a full magazine: current and maximum ammo are both set to ammo (30
		// by default).
		weapon.AmmoCount = weapon.MaxAmmoCount = ammo;
		gun.AddComponent<FPSWeaponSniperScope>();
		T shooter = gun.AddComponent<T>();
		shooter.ProjectilePrefab = new GameObject(name + "Shot");
		// The projectile prefab is inactive, so it never acts in the scene itself and serves only
		// as a template.
		shooter.ProjectilePrefab.SetActive(false);
		shooter.ProjectilePrefab.AddComponent<MobileHitscanBullet>();
		return shooter;
	}

	public static BehaviorDamageHandler Handler(string tag, string health)
	{
		GameObject go = new GameObject(health);
		// The object stays inactive while the tag and healthName are set, so the handler's
		// start-up sees both.
		go.SetActive(false);
		go.tag = tag;
		BehaviorDamageHandler h = go.AddComponent<BehaviorDamageHandler>();
		h.healthName = health;
		go.SetActive(true);
		return h;
	}

	/// <summary>World.Screen, less the blank children its fill made for fields the stage fills itself.</summary>
	public static T Screen<T>(Transform parent, params string[] own) where T : UIState
	{
		T s = World.Screen<T>(parent);
		// "_context" is always removed along with the named children, and each name must exist as
		// a child or Find returns null.
		foreach (string name in new List<string>(own) { "_context" }) UnityEngine.Object.DestroyImmediate(s.transform.Find(name).gameObject);
		return s;
	}

	public static GameOverUIState Results
	{
		get { return UIController.Instance.StateMachine.getState<GameOverUIState>(); }
	}
}

public class RoundTests : World
{
	[Fact]
	public void LoadingHelper_LoadsItsSceneThenWaitsForTheGoAhead()
	{
		// calls records the order in which the three LoadingManager callbacks fire.
		string calls = "";
		LoadingManager.loadingSceneName = "Stage02";
		// With shouLoadNext false, the helper loads the scene and runs onLoading and onLoaded,
		// then holds back afterLoaded and stays alive.
		LoadingManager.shouLoadNext = false;
		LoadingManager.onLoading = () => calls += "loading ";
		LoadingManager.onLoaded = () => calls += "loaded ";
		LoadingManager.afterLoaded = () => calls += "after";
		GameObject helper = new GameObject("Loading");
		helper.AddComponent<LoadingHelper>();
		EngineHost.Run(1f);
		Assert.Equal("Stage02", Application.loadedLevelName);
		Assert.Equal("loading loaded ", calls);
		Assert.True(helper != null);

		// Allowing the next step runs afterLoaded, destroys the helper and clears
		// loadingSceneName.
		LoadingManager.shouLoadNext = true;
		EngineHost.Run(0.2f);
		Assert.Equal("loading loaded after", calls);
		Assert.True(helper == null);
		Assert.Null(LoadingManager.loadingSceneName);
		// The delegates are static, so they are cleared here to keep later tests from appending to
		// this test's string.
		LoadingManager.onLoading = LoadingManager.onLoaded = LoadingManager.afterLoaded = null;
	}

	[Fact]
	public void Round_StartTheGameLoadsTheStageAndPlaysItToTheResults()
	{
		GameController.CurrentPlayingGameMap = System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map01);
		GameController.StartTheGame();
		EngineHost.Run(2f);
		Assert.Equal("Stage01", Application.loadedLevelName);

		GamingManager gm = Stage.Build(GameMap.Map01);
		// A two-second limit means the round is still playing at 1 s and has reached victory by 6
		// s.
		gm.timeLimit = 2f;
		EngineHost.Run(1f);
		Assert.True(gm.IsPlaying);
		Assert.True(UIController.Instance.StateMachine.getState<GamingUIState>().isActived);
		EngineHost.Run(5f);
		Assert.True(Stage.Results.victoryWidget.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void FadeTransitions_CoverTheScreenAsTheOldSceneGoesAndUncoverTheStage()
	{
		GameController.CurrentPlayingGameMap = System.Array.Find(GameController.GameMaps, g => g.Map == GameMap.Map02);
		GameController.StartTheGame();
		SMFadeTransition fade = UnityEngine.Object.FindObjectOfType<SMFadeTransition>();
		// The fade's progress field is private, so it is read by reflection.
		FieldInfo progress = typeof(SMFadeTransition).GetField("progress", BindingFlags.NonPublic | BindingFlags.Instance);
		// Expected: fully covered (1) at the moment Stage02 loads, and uncovered (0) when the
		// transition is destroyed.
		Assert.Equal(new[] { 1f, 0f }, Cover(fade, "Stage02", () => (float)progress.GetValue(fade)));

		SMTransitionFadeInWithNGUI ngui = Screen<SMTransitionFadeInWithNGUI>();
		ngui.screenId = "Stage03";
		UIPanel panel = ngui.GetComponentInChildren<UIPanel>();
		Assert.Equal(new[] { 1f, 0f }, Cover(ngui, "Stage03", () => panel.alpha));
	}

	// The overlay's alpha as the level swaps and as the transition ends.
	static float[] Cover(Component transition, string level, Func<float> alpha)
	{
		float atSwap = -1f, last = -1f;
		// The loop ends once Unity's == reports the transition's object destroyed.
		while (transition != null)
		{
			EngineHost.Step(0.05f);
			// atSwap < 0 records only the first step on the new level, even though later steps are
			// also on it.
			if (atSwap < 0f && Application.loadedLevelName == level) atSwap = alpha();
			last = alpha();
		}
		// The last alpha is rounded to three places, so a tiny leftover still compares equal to 0.
		return new[] { atSwap, (float)Math.Round(last, 3) };
	}

	[Fact]
	public void Waves_SpawnAtTheDelaysOfTheirIndexesAndNoneWhilePaused()
	{
		GamingManager gm = Stage.Build(GameMap.Map01);
		EnemyWaveManager waves = new GameObject("Waves").AddComponent<EnemyWaveManager>();
		SpawnPoint(
			new EnemySpawnModel { waveID = 0, index = 0, duration = 5f, enemyName = "ZombieBrute", enemyCount = 1 },
			new EnemySpawnModel { waveID = 0, index = 1, duration = 2f, enemyName = "Zombie", enemyCount = 1 },
			new EnemySpawnModel { waveID = 0, index = 0, duration = 3f, enemyName = "ZombieRunner", enemyCount = 1 });
		// As EnemySpawnPoint's comment works it out: index 0's two start at once, index 1 after the Duration of
		// the model before it (3 s); each enemy a random 0.1 to Duration - 0.1 s after its start.
		UnityEngine.Random.seed = 5;
		// The draws follow model order (brute, runner, then zombie) and must match the order in
		// which the spawn point draws. With the seed set to 5 again below, the point then replays
		// the same numbers. For example, the zombie is due 3 s plus 0.1 to 1.9 s, between 3.1 s
		// and 4.9 s.
		float[] due = { UnityEngine.Random.Range(0.1f, 4.9f), UnityEngine.Random.Range(0.1f, 2.9f), 3f + UnityEngine.Random.Range(0.1f, 1.9f) };
		Array.Sort(due);
		// Reseeding makes the spawn point's draws equal the expected ones computed above.
		UnityEngine.Random.seed = 5;
		while (waves.WavesRaised == 0) EngineHost.Step(0.01f);
		// While paused, even ten seconds must spawn nothing.
		EngineHost.Pause(true);
		EngineHost.Run(10f);
		Assert.Empty(GameObject.FindGameObjectsWithTag(GlobalKeys.EnemyTag));

		EngineHost.Pause(false);
		float resumed = Time.time;
		List<float> spawns = new List<float>();
		while (Time.time < resumed + 6f)
		{
			EngineHost.Step(0.01f);
			while (spawns.Count < GameObject.FindGameObjectsWithTag(GlobalKeys.EnemyTag).Length) spawns.Add(Time.time - resumed);
		}
		// The 0.02 s tolerance covers the 0.01 s step.
		Assert.Equal(due, spawns, (x, y) => Math.Abs(x - y) < 0.02f);
	}

	static void SpawnPoint(params EnemySpawnModel[] waves)
	{
		GameObject point = new GameObject("SpawnPoint");
		// The point stays inactive until EnemyWaves is assigned, so it starts with its waves in
		// place.
		point.SetActive(false);
		point.AddComponent<EnemySpawnPoint>().EnemyWaves = waves;
		point.SetActive(true);
	}

	// A cut-scene event with its camera and a 1 s clip (played at a tenth of the speed), spawned.
	static SpawnedEvent CutScene()
	{
		GameObject ev = new GameObject("Event", typeof(Animation));
		ev.SetActive(false);
		new GameObject("EventCamera", typeof(Camera)).transform.parent = ev.transform;
		// The 1 s clip played at a tenth of the speed lasts 10 s, which is why the event test
		// holds for 10 s and ends within 1.5 s more.
		ev.GetComponent<Animation>().clip = new AnimationClip { name = "cut", length = 1f };
		ev.AddComponent<SpawnedEvent>().EventAnimation = ev.GetComponent<Animation>();
		// The event is spawned through the PoolHumanoidAndEvents pool rather than used directly.
		return PoolManager.Pools[GlobalKeys.PoolHumanoidAndEvents].Spawn(ev.transform).GetComponent<SpawnedEvent>();
	}

	[Fact]
	public void AResumeDuringACutSceneEventKeepsTheSpawnsHeldUntilItEnds()
	{
		Stage.Build(GameMap.Map01);
		EnemyWaveManager waves = new GameObject("Waves").AddComponent<EnemyWaveManager>();
		SpawnPoint(new EnemySpawnModel { waveID = 0, index = 0, duration = 5f, enemyName = "Zombie", enemyCount = 5 });
		while (waves.WavesRaised == 0) EngineHost.Step(0.01f);
		CutScene();
		// A pause and resume during the event must not release the spawns; they stay held through
		// ten seconds.
		EngineHost.Pause(true);
		EngineHost.Pause(false);
		EngineHost.Run(10f);
		Assert.Empty(GameObject.FindGameObjectsWithTag(GlobalKeys.EnemyTag));

		// Once the event is over, all five zombies spawn within thirty more seconds.
		EngineHost.Run(30f);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag(GlobalKeys.EnemyTag).Length);
	}

	[Fact]
	public void SpawnedEvent_FindsItsCameraAndHoldsPlayUntilItsAnimationEnds()
	{
		GamingManager gm = Stage.Build(GameMap.Map01);
		EngineHost.Run(1f);
		SpawnedEvent spawned = CutScene();

		Assert.Equal("EventCamera", spawned.EventCameraTransform.name);
		// While the event plays, the round is paused, the player's camera is off and PlayTime
		// stops.
		Assert.False(gm.IsPlaying);
		Assert.False(GamingManager.PlayerFPSCamera.gameObject.activeSelf);
		float played = gm.PlayTime;
		EngineHost.Run(10f);
		Assert.Equal(played, gm.PlayTime);
		EngineHost.Run(1.5f);
		Assert.False(spawned.gameObject.activeSelf);
		Assert.True(gm.IsPlaying);
		Assert.True(GamingManager.PlayerFPSCamera.gameObject.activeSelf);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Theory]
	[InlineData(GameMap.Map02, "Enemy", "Zombie", true)]
	[InlineData(GameMap.Map01, "Survivor", "Survivor", false)]
	public void Round_EndsAsItsVictoryTypeAndLivesDecide(GameMap map, string tag, string dies, bool won)
	{
		GamingManager gm = Stage.Build(map);
		// A kill target of 1 and one life mean a single death decides the round: on Map02 a zombie
		// death wins it, and on Map01 a survivor death costs the last life.
		gm.killTarget = 1;
		gm.Life = 1;
		EngineHost.Run(0.5f);
		Stage.Handler(tag, dies).Damage(100f);
		EngineHost.Run(6f);
		Assert.Equal(won, Stage.Results.victoryWidget.gameObject.activeSelf);
		Assert.Equal(!won, Stage.Results.loseWidget.gameObject.activeSelf);
	}

	[Fact]
	public void TheGatlingGunIsWieldedWhileHeldAndTheSwitchPassesItOtherwise()
	{
		Stage.Build(GameMap.Map01);
		EngineHost.Run(1f);
		vp_FPPlayerEventHandler player = GamingManager.Player;
		MobileFPSInput input = player.GetComponent<MobileFPSInput>();
		GameObject gatling = player.transform.Find("Camera/4GatlingGun").gameObject;
		// The player starts on weapon 1, and three next-weapon calls cycle back to 1 without
		// landing on 4.
		Assert.Equal(1, player.CurrentWeaponIndex.Get());
		for (int i = 0; i < 3; i++) input.ChangeToNextWeapon();
		Assert.Equal(1, player.CurrentWeaponIndex.Get());

		// The gatling button switches to weapon 4, which holds for 20 s and then returns to 1.
		UIController.Instance.StateMachine.getState<GamingUIState>().gatlingGunButton.SendMessage("OnClick");
		Assert.Equal(4, player.CurrentWeaponIndex.Get());
		Assert.True(gatling.activeSelf);
		EngineHost.Run(20.5f);
		Assert.Equal(1, player.CurrentWeaponIndex.Get());
		Assert.False(gatling.activeSelf);
	}

	/// <summary>
	/// Receives the player's add and remove item attempts once registered, logging "+" or "-" with
	/// the item name and allowing each one.
	/// </summary>
	class Belt
	{
		public readonly List<string> Log = new List<string>();
		bool OnAttempt_AddItem(string name, int count) { Log.Add("+" + name); return true; }
		bool OnAttempt_RemoveItem(string name, int count) { Log.Add("-" + name); return true; }
	}

	readonly Belt belt = new Belt();

	[Fact]
	public void TutorialGatlingGun_ServesFor20sAndTheVictoryHidesTheControls()
	{
		GamingManager gm = Stage.Build(GameMap.Map01);
		// A limit of 22 s leaves room for 1 s, the 20 s of gatling use and the victory that
		// follows.
		gm.timeLimit = 22f;
		GameObject holder = new GameObject("Tutorial");
		holder.SetActive(false);
		TotorialGamingUIState tutorial = Stage.Screen<TotorialGamingUIState>(holder.transform, "input");
		tutorial.input = GamingManager.Player.GetComponent<MobileFPSInput>();
		tutorial.gatlingGunUITweener = tutorial.gatlingGunButton.AddComponent<TweenRotation>();
		holder.SetActive(true);
		// Registers the belt with the player, so its OnAttempt_ methods log the gatling gun being
		// added and removed.
		GamingManager.Player.Register(belt);
		EngineHost.Run(1f);
		tutorial.gatlingGunButton.SendMessage("OnClick");
		Assert.Equal(new[] { "+4GatlingGun" }, belt.Log);
		EngineHost.Run(20.5f);
		Assert.Equal(new[] { "+4GatlingGun", "-4GatlingGun" }, belt.Log);
		// The tutorial screen is still shown 21.5 s in and hidden once the 22 s victory has
		// passed.
		Assert.True(tutorial.gameObject.activeInHierarchy);
		EngineHost.Run(1f);
		Assert.False(tutorial.gameObject.activeInHierarchy);
	}
}
