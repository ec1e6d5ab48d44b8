/*
 * Tests for firing, reloading, scoping, camera drag and rockets, run through simulated engine
 * time. Each test either builds a player rig by hand with Rig or starts a round from the shop data
 * with Stage.PlayWith. It then drives MobileFPSInput and advances the host clock. The checks read
 * pool child counts, ammo, zombie health and explosion objects. Rig fills the player, input,
 * camera and weapon fields that the assertions read.
 */
using PathologicalGames;
using UnityEngine;
using Xunit;

public class WeaponsTests : World
{
	vp_FPPlayerEventHandler player;
	MobileFPSInput input;
	FPSCamera cam;
	vp_FPWeapon weapon;

	/// <summary>The round's manager and the player as a scene holds them: events on the root, the input, the camera, the gun under it.</summary>
	T Rig<T>(GunModel model, int ammo = 30) where T : FPSWeaponShooter
	{
		// The manager is created before the player, so it already exists when the player's
		// components start.
		new GameObject("GamingManager").AddComponent<GamingManager>();
		var root = new GameObject("Player");
		player = root.AddComponent<vp_FPPlayerEventHandler>();
		var camera = new GameObject("FPSCamera");
		camera.transform.parent = root.transform;
		// The camera sits one unit up, the same height as the centre of every Wall, so shots fired
		// straight ahead meet the walls.
		camera.transform.position = Vector3.up;
		camera.AddComponent<Camera>();
		cam = camera.AddComponent<FPSCamera>();
		var shooter = Stage.Weapon<T>("Gun", camera, ammo);
		// The rocket test adds the same "HJT_tou" child to its second gun but not to its third.
		new GameObject("HJT_tou").transform.parent = shooter.transform;
		weapon = shooter.GetComponent<vp_FPWeapon>();
		shooter.ProjectilePrefab.GetComponent<MobileHitscanBullet>().LifeTime = 5f;
		// The shell template is inactive, so it never runs as a live object; casings fired from it
		// are counted in the "Shell" pool.
		shooter.ShellPrefab = Template("Shell");
		shooter.SetGun(model);
		// The input is added last, after the gun has its model and prefabs.
		input = root.AddComponent<MobileFPSInput>();
		return shooter;
	}

	static GameObject Template(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A single level carries the damage, magazine, rate and reload that the tests read. Range is
	/// 100 and AOE is 5.
	/// </summary>
	static GunModel Gun(float rate, float damage = 8f, string scope1 = null, string scope2 = null)
	{
		var gun = new GunModel { ID = "TestGun", Range = 100f, AOE = 5f, Scope1 = scope1, Scope2 = scope2 };
		gun.Levels.Add(new BaseItemModel.LevelData { Damage = damage, Ammo = 30, Rate = rate, Reload = 1f });
		return gun;
	}

	static BehaviorDamageHandler Zombie(Vector3 at)
	{
		// The tests treat a fresh zombie as having 100 health; the first test checks 100 minus 80.
		var go = (GameObject)Object.Instantiate(Resources.Load("Human/Zombie"), at, Quaternion.identity);
		return go.GetComponent<BehaviorDamageHandler>();
	}

	static GameObject Wall(float z, float x = 0f)
	{
		var wall = new GameObject("Wall");
		wall.transform.position = new Vector3(x, 1f, z);
		// The box is 1 wide, 1 high and 0.2 deep, centred at height 1, so it covers the camera's
		// line of fire when x is within 0.5 of zero.
		wall.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.2f);
		return wall;
	}

	static int Spawned(string pool)
	{
		// The tests use the child count of a pool's transform as the number of instances that pool
		// has created.
		return PoolManager.Pools[pool].transform.childCount;
	}

	[Fact]
	public void Weapons_HoldingFireShootsAtTheGunsRate()
	{
		Rig<FPSWeaponShooter>(Gun(600f));
		var zombie = Zombie(new Vector3(0f, 0f, 10f));

		input.Shoot(true);
		EngineHost.Run(1f);

		// A rate of 600 per minute is 10 shots in one second. That gives 10 bullets, 10 shells, 30
		// − 10 = 20 rounds left and 100 − 10 × 8 = 20 health.
		Assert.Equal(10, Spawned("Projectile"));
		Assert.Equal(10, Spawned("Shell"));
		Assert.Equal(20, weapon.AmmoCount);
		Assert.Equal(100f - 10 * 8f, zombie.CurrentHealth);
	}

	[Fact]
	public void LastRound_StartsTheReloadAFifthOfASecondLater()
	{
		Rig<FPSWeaponShooter>(Gun(600f), 1);

		input.Shoot(true);
		EngineHost.Step(1f / 30f);
		input.Shoot(false);
		// After the single round, no reload has started at 0.1 s, but one has started by 0.2 s.
		// The 1 s reload then restores the one round the rig gave.
		EngineHost.Run(0.1f);
		Assert.False(player.Reload.Active);
		EngineHost.Run(0.1f);

		Assert.True(player.Reload.Active);
		EngineHost.Run(1f);
		Assert.Equal(1, weapon.AmmoCount);
	}

	[Theory]
	[InlineData(-1, true)]
	[InlineData(0, false)]
	public void EmptyMagazine_ReloadsOrElseDryFires(int clips, bool reloads)
	{
		Rig<FPSWeaponShooter>(Gun(600f), 30);
		weapon.AmmoCount = 0;
		weapon.Clips = clips;

		input.Shoot(true);
		EngineHost.Run(0.5f);

		// With Clips at -1 the empty gun reloads, with 0 it does not, and in neither case does a
		// bullet leave the muzzle.
		Assert.Equal(reloads, player.Reload.Active);
		Assert.Equal(0, Spawned("Projectile"));
	}

	[Fact]
	public void Zoom_UsesTheFirstScopeAndNextMagnificationCycles()
	{
		var shooter = Rig<FPSWeaponShooter>(Gun(40f, scope1: "X2", scope2: "X4"));
		var scope = shooter.GetComponent<FPSWeaponSniperScope>();
		foreach (var (name, fov) in new[] { ("X2", 30f), ("X4", 15f) })
		{
			var state = new vp_State(name);
			state.Preset["FPSCameraRenderingFieldOfView"] = fov;
			scope.States.Add(state);
		}

		// Before zooming there is no scope to cycle, so the call reports false.
		Assert.False(input.NextScopeMagnification());
		input.Zoom();
		EngineHost.Step(1f / 30f);
		Assert.Equal(30f, cam.RenderingFieldOfView);
		Assert.Equal(Vector2.one, cam.MouseSensitivity);
		// Each call steps through the scope states X2 (30) → X4 (15) → X2 (30), wrapping at the
		// end.
		Assert.True(input.NextScopeMagnification());
		Assert.Equal(15f, cam.RenderingFieldOfView);
		Assert.True(input.NextScopeMagnification());
		Assert.Equal(30f, cam.RenderingFieldOfView);

		input.Zoom();
		// Leaving the zoom restores the field of view of 60.
		Assert.Equal(60f, cam.RenderingFieldOfView);
	}

	[Fact]
	public void CameraDrag_IsSmoothedHeldWhileFrozenAndStopsAtTheLimit()
	{
		Rig<FPSWeaponShooter>(Gun(600f));
		cam.MouseSensitivity = Vector2.one;
		cam.RotationYawLimit = new Vector2(-25f, 25f);

		input.CameraMove(new Vector2(10f, 0f));
		EngineHost.Run(2f / 60f, 1f / 60f);
		Assert.Equal(10f, cam.Yaw, 3);
		input.ClearCameraMove();
		EngineHost.Step(1f / 60f);
		// Two frames of a 10-unit drag bring yaw to 10. One frame after clearing still adds 10/3,
		// so the smoothing carries motion past the release.
		Assert.Equal(10f + 10f / 3f, cam.Yaw, 3);

		player.Freeze.TryStart();
		input.CameraMove(new Vector2(10f, 0f));
		// While frozen, a drag is dropped before it reaches the camera.
		Assert.Equal(Vector2.zero, cam.MouseMove);
		player.Freeze.TryStop();
		input.CameraMove(new Vector2(10f, 0f));
		EngineHost.Run(0.5f, 1f / 60f);
		// Half a second of dragging would pass 25, so yaw is expected to stop at the upper yaw
		// limit.
		Assert.Equal(25f, cam.Yaw);
	}

	[Fact]
	public void TheRoundFiresOnlyTheWieldedWeaponWithTheEquippedGun()
	{
		Stage.PlayWith("Sniper02");
		var zombie = Zombie(new Vector3(0f, 0f, 10f));
		EngineHost.Run(1f);

		GamingManager.Player.GetComponent<MobileFPSInput>().Shoot(true);
		EngineHost.Run(1f);

		var weapons = GamingManager.Player.GetComponentsInChildren<vp_FPWeapon>(true);
		// Holding fire for a second spends one round, and only from the first weapon in child
		// order. The others keep all 30.
		Assert.Equal(new[] { 29, 30, 30, 30 }, System.Array.ConvertAll(weapons, w => w.AmmoCount));
		Assert.False(zombie.IsAlive);
	}

	[Theory]
	[InlineData("Rocket02", true)]
	[InlineData("Rocket01", false)]
	public void TheRocketsBlastReachesAsFarAsTheEquippedGunsAOE(string id, bool damaged)
	{
		Stage.PlayWith(id);
		Wall(20f);
		// The zombie stands about 6.5 units to the side of where the rocket meets the wall at z =
		// 20. The two guns split on whether their AOE reaches that far.
		var zombie = Zombie(new Vector3(6.5f, 1f, 19.9f));
		EngineHost.Run(1f);
		var input = GamingManager.Player.GetComponent<MobileFPSInput>();
		input.ChangeToNextWeapon();
		input.ChangeToNextWeapon();
		EngineHost.Run(1f);

		input.Shoot(true);
		EngineHost.Run(0.25f);

		Assert.Single(Object.FindObjectsOfType<FPSExplosion>());
		Assert.Equal(damaged, zombie.CurrentHealth < 100f);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Rocket_FliesToTheFirstHitAndItsBlastDamagesAround()
	{
		var shooter = Rig<RocketShooter>(ShopScene.Gun("Rocket01"), 1);
		shooter.Activate();
		Wall(20f);
		// The near zombie is beside the impact point. The far one is behind the wall, past the
		// point where the rocket stops.
		var near = Zombie(new Vector3(3f, 0f, 19f));
		var far = Zombie(new Vector3(0f, 0f, 30f));

		input.Shoot(true);
		EngineHost.Run(0.5f);

		Assert.Single(Object.FindObjectsOfType<FPSExplosion>());
		Assert.False(near.IsAlive);
		Assert.True(far.IsAlive);
		// One rocket fired gives exactly one projectile instance.
		Assert.Equal(1, Spawned("Projectile"));
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void Rocket_ExplodesOnceWhenOneCastHitsTwoThings()
	{
		Rig<RocketShooter>(ShopScene.Gun("Rocket01"), 1);
		// The walls span x from −0.9 to 0.1 and from −0.1 to 0.9, so both cross the line of fire
		// at x = 0.
		Wall(20f, -0.4f);
		Wall(20f, 0.4f);

		input.Shoot(true);
		EngineHost.Run(0.5f);

		Assert.Single(Object.FindObjectsOfType<FPSExplosion>());
	}

	[Fact]
	public void Rocket_IgnoresHitsAtTheMuzzleAndExplodesAfterFiveSeconds()
	{
		Rig<RocketShooter>(ShopScene.Gun("Rocket01"), 1);
		// The wall at z = 0.5 is right at the muzzle. The rocket passes it and only the
		// five-second timer sets it off, between 4.9 and 5.1 s.
		Wall(0.5f);

		input.Shoot(true);
		EngineHost.Run(4.9f);
		Assert.Empty(Object.FindObjectsOfType<FPSExplosion>());
		EngineHost.Run(0.2f);

		Assert.Single(Object.FindObjectsOfType<FPSExplosion>());
	}

	[Fact]
	public void Rocket_FiredAgainFromThePoolExplodesFiveSecondsAfterItsOwnLaunch()
	{
		Rig<RocketShooter>(Gun(60f), 2);
		var wall = Wall(20f);
		input.Shoot(true);
		EngineHost.Step(1f / 30f);
		input.Shoot(false);
		EngineHost.Run(1f);
		// The first rocket hits the wall. With the wall gone, the second launch, about 1.07 s
		// after the first, has nothing to hit. A timer still counting from the first launch would
		// fire about 4 s into the final wait, before the 4.5 s check.
		Object.Destroy(wall);
		input.Shoot(true);
		EngineHost.Step(1f / 30f);
		input.Shoot(false);

		EngineHost.Run(4.5f);
		Assert.Empty(Object.FindObjectsOfType<FPSExplosion>());
		EngineHost.Run(0.6f);
		Assert.Single(Object.FindObjectsOfType<FPSExplosion>());
	}

	[Fact]
	public void Rockets_OfTwoGunsBlastWithTheirOwnDamageAndAGunWithoutARocketIsWielded()
	{
		Rig<RocketShooter>(Gun(60f, 30f), 1);
		var second = Stage.Weapon<RocketShooter>("Gun2", cam.gameObject, 1);
		new GameObject("HJT_tou").transform.parent = second.transform;
		second.SetGun(Gun(60f, 60f));
		Stage.Weapon<RocketShooter>("Gun3", cam.gameObject).SetGun(Gun(60f));
		player.gameObject.AddComponent<vp_FPWeaponHandler>();
		Wall(20f);
		var zombie = Zombie(new Vector3(0f, 0f, 19f));
		EngineHost.Step(1f / 30f);

		// Gun3 is made without the "HJT_tou" child.
		for (int i = 0; i < 3; i++) input.ChangeToNextWeapon();
		EngineHost.Run(0.5f);
		input.Shoot(true);
		EngineHost.Run(0.5f);

		// 100 − 30 = 70: only the 30-damage gun's blast is expected to land, not the 60-damage
		// one.
		Assert.Equal(70f, zombie.CurrentHealth);
		Assert.Empty(EngineHost.Exceptions);
	}
}
