/*
 * Runs character behaviours and PlayMaker actions inside the engine host and checks what they
 * produce: alive and dead events, the kill count, sound clips and their delays, a jump onto
 * ground, patrol point picks, settings copied into FSM variables, and pooled help particles.
 * Character builds an object the way a loaded scene holds it, so components that read their
 * inspector fields on waking already see them set. Actions run on a target object through Fsm.Run,
 * and time moves with EngineHost.Run or Step, so every timing assert depends on those exact
 * durations.
 */
using System.Reflection;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class CharactersTests : World
{
	/// <summary>
	/// xUnit builds a new class instance for each test, so every test gets its own manager; the
	/// zombie test reads its Kills and the patrol tests set its patrolTargets.
	/// </summary>
	readonly GamingManager manager;

	public CharactersTests()
	{
		manager = new GameObject("GamingManager").AddComponent<GamingManager>();
	}

	/// <summary>A character as a scene holds it: its handler and audio first, then the given components with their inspector fields.</summary>
	static GameObject Character(string row, params (System.Type type, string field, object value)[] parts)
	{
		var go = new GameObject(row);
		// The object stays inactive while components are added and private fields set, and is only
		// activated at the end, so each component wakes with its values already in place.
		go.SetActive(false);
		var handler = go.AddComponent<BehaviorDamageHandler>();
		// Both names take the row string, so Character("Survivor") sets the health and the move
		// name to "Survivor".
		handler.healthName = handler.moveName = row;
		go.AddComponent<AudioSource>();
		foreach (var (type, field, value) in parts)
		{
			// A type listed twice, such as SurvivorDamagedComponent with its min and then its max
			// delay, reuses the component already added instead of adding a second one.
			var c = go.GetComponent(type) ?? go.AddComponent(type);
			// A null field only adds the component. Otherwise the named non-public instance field
			// is set by reflection, and a misspelt name makes GetField return null, so SetValue
			// throws.
			if (field != null) type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, value);
		}
		go.SetActive(true);
		return go;
	}

	static int ActiveIn(string pool)
	{
		int n = 0;
		// A child counts only if it is active itself; an inactive child adds 0.
		foreach (Transform t in PoolManager.Pools[pool].transform)
		{
			n += t.gameObject.activeSelf ? 1 : 0;
		}
		return n;
	}

	[Fact]
	public void Characters_ZombieAliveThenDeadWithItsDeathSound()
	{
		var zombie = Character("Zombie");
		var alive = new FsmEvent("alive");
		var dead = new FsmEvent("dead");
		var isAlive = new HandlerIsAlive { isAliveEvent = alive, isDeadEvent = dead };

		// The first run sees full health and fires alive. One Damage of 50 with the flag true is
		// expected to kill the zombie, so the second run fires dead and the manager counts one
		// kill.
		Assert.Same(alive, Fsm.Run(isAlive, zombie).LastEvent);
		zombie.GetComponent<BehaviorDamageHandler>().Damage(50f, true);
		Assert.Same(dead, Fsm.Run(isAlive, zombie).LastEvent);
		Assert.Equal(1, manager.Kills);

		var sound = new HandlerDeadSoundPath { resultStore = new FsmString() };
		Fsm.Run(sound, zombie);
		// The death sound is one of two variants, so either path passes.
		Assert.Contains(sound.resultStore.Value, new[] { "Audios/zombie_death_1", "Audios/zombie_death_2" });
	}

	[Fact]
	public void Jump_LandsOnFlatGroundTenUnitsAwayAndSendsItsEvent()
	{
		var ground = new GameObject("Ground");
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		// The box is centred at y -0.5 and is 1 high, so its top face lies at y 0, the height the
		// jump lands on.
		ground.AddComponent<BoxCollider>().size = new Vector3(100f, 1f, 100f);
		var zombie = new GameObject("Zombie");
		var landed = new FsmEvent("landed");

		var fsm = Fsm.Run(new JumpToTargetPosition { TargetPosition = new Vector3(10f, 0f, 0f), OnReachGround = landed }, zombie);
		// After 0.3 s the zombie must not have moved at all. The further 1.7 s, 2 s in total, must
		// bring it within 0.5 units of (10, 0, 0) with landed as the last event.
		EngineHost.Run(0.3f);
		Assert.Equal(Vector3.zero, zombie.transform.position);
		EngineHost.Run(1.7f);

		Assert.Same(landed, fsm.LastEvent);
		Assert.True(Vector3.Distance(new Vector3(10f, 0f, 0f), zombie.transform.position) < 0.5f);
	}

	[Fact]
	public void PatrolTarget_IsAnotherPointOnEveryPick()
	{
		var a = new GameObject("A").transform;
		var b = new GameObject("B").transform;
		b.position = Vector3.forward * 5f;
		manager.patrolTargets = new[] { a, b };
		var pick = new ZombieGetPatrolTargetPosition { storeResult = new FsmVector3() };

		for (int i = 0; i < 4; i++)
		{
			Fsm.Run(pick, manager.gameObject);
			// Picks are expected to alternate starting with b: an even i expects b at (0, 0, 5),
			// an odd i expects a at the origin.
			Assert.Equal((i % 2 == 0 ? b : a).position, pick.storeResult.Value);
		}
	}

	[Fact]
	public void PatrolTarget_StaysOnTheOnlyPoint()
	{
		var a = new GameObject("A").transform;
		manager.patrolTargets = new[] { a };
		var pick = new ZombieGetPatrolTargetPosition { storeResult = new FsmVector3() };

		// The pick runs on a worker task with a 2000 ms limit. A pick that keeps looking for a
		// different point when only one exists fails this assert instead of hanging the test run.
		Assert.True(System.Threading.Tasks.Task.Run(() => Fsm.Run(pick, manager.gameObject)).Wait(2000));
		Assert.Equal(a.position, pick.storeResult.Value);
	}

	[Fact]
	public void AimSensitivityAndPixelSize_ReachTheirVariables()
	{
		GameController.AimSensitivity = 0.5f;
		var aim = new GetAimSensitivity { store = new FsmFloat(), everyFrame = true };
		Fsm.Run(aim, manager.gameObject);
		Assert.Equal(0.5f, aim.store.Value);
		GameController.AimSensitivity = 2f;
		// With everyFrame set, the action keeps reading the setting after Fsm.Run, so one 0.1 s
		// step picks up the new value 2.
		EngineHost.Step(0.1f);
		Assert.Equal(2f, aim.store.Value);

		var root = new GameObject("UI Root").AddComponent<UIRoot>();
		var pixel = new GetPixelSizeAdjustment { uiRoot = root, store = new FsmFloat() };
		Fsm.Run(pixel, manager.gameObject);
		Assert.Equal(root.pixelSizeAdjustment, pixel.store.Value);
	}

	[Fact]
	public void Survivor_CarriesItsMarkerCriesWhenHurtAndCallsForHelpOnce()
	{
		var survivor = Character("Survivor",
			(typeof(SurvivorAliveComponent), "effectNameWithOutLocalized", "Effects/marker"),
			(typeof(SurvivorDamagedComponent), "minSoundDelay", 2f),
			(typeof(SurvivorDamagedComponent), "maxSoundDelay", 2f),
			(typeof(SurvivorNeedHelpParticle), null, null));
		var audio = survivor.GetComponent<AudioSource>();
		survivor.transform.position = new Vector3(5f, 0f, 0f);

		// The marker effect is expected as the first child, four units above the survivor at x 5.
		Assert.Equal(new Vector3(5f, 4f, 0f), survivor.transform.GetChild(0).position);
		Assert.StartsWith("survivor_hurt_", audio.clip.name);
		Assert.True(audio.isPlaying);
		// Both delays are 2, so the gap between cries is exactly 2 s. The hurt clip plays on
		// activation, has stopped by 1.5 s and is playing again at 3.1 s.
		EngineHost.Run(1.5f);
		Assert.False(audio.isPlaying);
		EngineHost.Run(1.6f);
		Assert.True(audio.isPlaying);

		var help = survivor.GetComponent<SurvivorNeedHelpParticle>();
		// Two calls must leave one active particle in ParticlesPool. Deactivating the survivor
		// must return it and leave no children, the marker included.
		help.ShowHelpAt(Vector3.zero);
		help.ShowHelpAt(Vector3.one);
		Assert.Equal(1, ActiveIn("ParticlesPool"));
		survivor.SetActive(false);
		Assert.Equal(0, ActiveIn("ParticlesPool"));
		Assert.Equal(0, survivor.transform.childCount);
	}

	[Fact]
	public void ZombieWalking_WaitsItsDelayBeforeEachStep()
	{
		var zombie = Character("Zombie",
			(typeof(ZombieWalkingSoundComponent), "minSoundDelay", 2f),
			(typeof(ZombieWalkingSoundComponent), "maxSoundDelay", 2f));
		var audio = zombie.GetComponent<AudioSource>();

		// Both delays are 2, so nothing plays at 1.9 s, and 0.2 s later, at 2.1 s, a walking clip
		// has started.
		EngineHost.Run(1.9f);
		Assert.False(audio.isPlaying);
		EngineHost.Run(0.2f);
		Assert.True(audio.isPlaying);
		Assert.StartsWith("zombie_walk_", audio.clip.name);
	}
}
