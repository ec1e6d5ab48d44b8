using System;
using System.Collections.Generic;
using PathologicalGames;
using Prime31.StateKit;
using UnityEngine;

/// <summary>
/// Runs a round on a stage: its state machine (paused, playing, victory cut scene, victory, lose),
/// the pools the code takes by name, the player and its camera, the defence building, the registry
/// of BehaviorDamageHandlers, score, kills and lives, patrol targets and freezing. The round is won
/// as the map's victory type says and lost when the lives run out or the defence building falls;
/// either way the results screen follows.
/// </summary>
public class GamingManager : MonoBehaviour
{
	/// <summary>
	/// Handlers by their GameObject; an object that isn't registered yet but holds a handler is
	/// registered on lookup, so components may ask for it in any Awake order.
	/// </summary>
	public class HandlerRegistry : Dictionary<GameObject, BehaviorDamageHandler>
	{
		public new bool TryGetValue(GameObject go, out BehaviorDamageHandler handler)
		{
			handler = null;
			if (go == null)
			{
				return false;
			}
			if (base.TryGetValue(go, out handler) && handler != null)
			{
				return true;
			}
			handler = go.GetComponent<BehaviorDamageHandler>();
			if (handler == null)
			{
				return false;
			}
			base[go] = handler;
			return true;
		}

		public new BehaviorDamageHandler this[GameObject go]
		{
			get
			{
				BehaviorDamageHandler handler;
				if (!TryGetValue(go, out handler))
				{
					throw new KeyNotFoundException("No BehaviorDamageHandler on " + (go == null ? "null" : go.name));
				}
				return handler;
			}
			set { base[go] = value; }
		}
	}

	#region Scene fields

	public vp_FPPlayerEventHandler player;
	public Transform playerFPSCamera;
	public BehaviorDamageHandler defenceBuildingHandler;
	public Transform[] patrolTargets;
	/// <summary>
	/// Map and victory type of the stage; the current map of GameController replaces both.
	/// </summary>
	public GameMap map = GameMap.Map01;
	public GameVictoryType victoryType = GameVictoryType.TimeLimited;
	/// <summary>Seconds to hold out on a TimeLimited stage.</summary>
	public float timeLimit = 120f;
	/// <summary>Kills that win a KillZombiesCount stage.</summary>
	public int killTarget = 30;
	/// <summary>Where the player goes on a ReachTargetPosition stage, and how near is there.</summary>
	public Transform targetPosition;
	public float reachDistance = 3f;
	public int Life = 3;
	public float victoryCutSceneDuration = 3f;

	#endregion

	static GamingManager instance;
	static int score;

	public static event Action<bool> DoFreezeEnemies;
	public static event Action<bool> FreezeAllDelegate;

	SKStateMachine<GamingManager> machine;
	readonly HandlerRegistry handlers = new HandlerRegistry();
	int startLife;

	public static GamingManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(GamingManager)) as GamingManager;
			}
			return instance;
		}
	}

	/// <summary>
	/// Starts paused; Start begins the play.
	/// </summary>
	public SKStateMachine<GamingManager> Machine
	{
		get
		{
			if (machine == null)
			{
				machine = new SKStateMachine<GamingManager>(this, new GamingStatePause());
				machine.addState(new GamingStatePlaying());
				machine.addState(new GamingStateVictoryCutScene());
				machine.addState(new GamingStateVictory());
				machine.addState(new GamingStateLose());
			}
			return machine;
		}
	}

	public HandlerRegistry GameObjectBehaviorHandlers
	{
		get { return handlers; }
	}

	public static int Score
	{
		get { return score; }
	}

	public static vp_FPPlayerEventHandler Player
	{
		get { return Instance == null ? null : Instance.player; }
	}

	public static Transform PlayerFPSCamera
	{
		get { return Instance == null ? null : Instance.playerFPSCamera; }
	}

	/// <summary>True while FreezeAll holds play (a cut scene event).</summary>
	public static bool IsFrozen { get; private set; }

	public int Kills { get; private set; }
	/// <summary>Seconds played, frozen time not counted.</summary>
	public float PlayTime { get; set; }
	public bool RoundStarted { get; private set; }
	public bool IsVictory { get; private set; }

	/// <summary>The round runs: playing and not frozen.</summary>
	public bool IsPlaying
	{
		get { return Machine.currentState is GamingStatePlaying && !IsFrozen; }
	}

	#region MonoBehaviour

	void Awake()
	{
		instance = this;
		score = 0;
		IsFrozen = false;
		startLife = Life;

		foreach (var name in new[] { GlobalKeys.PoolHumanoidAndEvents, GlobalKeys.PoolProjectileEffect, GlobalKeys.PoolProjectiles, GlobalKeys.PoolShells })
		{
			if (!PoolManager.Pools.ContainsKey(name))
			{
				var pool = PoolManager.Pools.Create(name);
				pool.dontReparent = name == GlobalKeys.PoolHumanoidAndEvents;
			}
		}

		var mapModel = GameController.CurrentPlayingGameMap;
		if (mapModel != null)
		{
			victoryType = mapModel.VictoryType;
			map = mapModel.Map;
		}

		if (player == null)
		{
			player = FindObjectOfType(typeof(vp_FPPlayerEventHandler)) as vp_FPPlayerEventHandler;
		}
		if (playerFPSCamera == null && player != null)
		{
			var cam = player.GetComponentInChildren<Camera>();
			playerFPSCamera = cam != null ? cam.transform : player.transform;
		}
	}

	void Start()
	{
		Machine.changeState<GamingStatePlaying>();
	}

	void Update()
	{
		Machine.update(Time.deltaTime);
	}

	/// <summary>
	/// The app sent to the background pauses the round; back, it goes on.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		Pause(paused);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
			IsFrozen = false;
		}
	}

	#endregion

	#region Handlers

	public void Register(BehaviorDamageHandler handler)
	{
		handlers[handler.gameObject] = handler;
		if (defenceBuildingHandler == null && handler.gameObject.tag == GlobalKeys.DefenceBuildingTag)
		{
			defenceBuildingHandler = handler;
		}
	}

	bool IsSurvivor(BehaviorDamageHandler handler)
	{
		return handler.gameObject.tag == GlobalKeys.SurvivorTag;
	}

	/// <summary>
	/// A dead survivor costs a life; the defence building's fall ends the round at the next
	/// check; anything else is an enemy: a kill, its score, the kill reports to missions and
	/// achievements, and back to the Humanoid pool after its despawn delay.
	/// </summary>
	public void OnHandlerDead(BehaviorDamageHandler handler, bool isHeadShot)
	{
		if (handler == defenceBuildingHandler)
		{
			return;
		}
		if (IsSurvivor(handler))
		{
			LoseLife(1);
			return;
		}

		Kills++;
		score += handler.health.Score;
		PlayerInfo.ZombiesKilledInTotal++;
		MissionManager.SimpleReportEnemyKills(map, 1, isHeadShot, handler.name);

		SpawnPool pool;
		var t = handler.transform;
		if (PoolManager.Pools.TryGetValue(GlobalKeys.PoolHumanoidAndEvents, out pool) && pool.IsSpawned(t))
		{
			vp_Timer.In(handler.despawnDelay, () =>
			{
				if (t != null && pool.IsSpawned(t))
				{
					pool.Despawn(t);
				}
			});
		}
	}

	public void LoseLife(int count)
	{
		Life = Mathf.Max(0, Life - count);
	}

	#endregion

	#region Round

	public bool IsLost
	{
		get { return Life <= 0 || (defenceBuildingHandler != null && defenceBuildingHandler.CurrentHealth <= 0f); }
	}

	public bool IsWon
	{
		get
		{
			switch (victoryType)
			{
				case GameVictoryType.TimeLimited:
					return PlayTime >= timeLimit;
				case GameVictoryType.KillZombiesCount:
					return Kills >= killTarget;
				case GameVictoryType.ReachTargetPosition:
					return targetPosition != null && player != null
						&& Vector3.Distance(player.transform.position, targetPosition.position) <= reachDistance;
				default:
					return false;
			}
		}
	}

	/// <summary>
	/// Called as play begins or resumes: the first time it starts the round (the player's weapons
	/// get the equipped guns, one-game mission counts reset, recording started), later it resumes
	/// the recording.
	/// </summary>
	public void OnPlayingBegin()
	{
		if (!RoundStarted)
		{
			RoundStarted = true;
			GiveEquipedGuns();
			MissionManager.ResetInOneGameMission(map);
			EveryplayManager.StartRecording();
		}
		else
		{
			EveryplayManager.PauseRecording(false);
		}
	}

	/// <summary>
	/// The player's weapons in name order, as UFPS orders them, take the equipped guns by gun type
	/// (the three gun types come first in ItemTypes); a weapon past them (the gatling gun) keeps its own.
	/// </summary>
	void GiveEquipedGuns()
	{
		if (player == null)
		{
			return;
		}
		var weapons = player.GetComponentsInChildren<FPSWeaponShooter>(true);
		Array.Sort(weapons, (a, b) => string.CompareOrdinal(a.name, b.name));
		var guns = ItemsDataBase.Instance.GetEquipedGuns();
		for (int i = 0; i < weapons.Length && i < guns.Length; i++)
		{
			if (guns[i] != null)
			{
				weapons[i].SetGun(guns[i]);
			}
		}
	}

	/// <summary>
	/// Pauses the round (a paused round spawns nothing) or resumes it; an event that holds play
	/// frozen (FreezeAll) still holds it after the resume.
	/// </summary>
	public void Pause(bool paused)
	{
		if (paused && Machine.currentState is GamingStatePlaying)
		{
			Machine.changeState<GamingStatePause>();
		}
		else if (!paused && RoundStarted && Machine.currentState is GamingStatePause)
		{
			Machine.changeState<GamingStatePlaying>();
			if (IsFrozen)
			{
				FreezeAll(true);
			}
		}
	}

	/// <summary>
	/// After a loss: the lives and the defence building come back and play goes on.
	/// </summary>
	public void Revive()
	{
		Life = startLife;
		if (defenceBuildingHandler != null)
		{
			defenceBuildingHandler.CurrentHealth = defenceBuildingHandler.health.MaxHealth;
		}
		IsVictory = false;
		Machine.changeState<GamingStatePlaying>();
	}

	/// <summary>
	/// The round is over: the score goes to the best score of its mode, a won round reports each
	/// living survivor as saved; then the results screen opens (it reads IsVictory and the map's
	/// victory type).
	/// </summary>
	public void OnRoundOver(bool victory)
	{
		IsVictory = victory;
		if (victoryType == GameVictoryType.Infinity)
		{
			PlayerInfo.InfinityModeBestScores = score;
		}
		else
		{
			PlayerInfo.NormalModeBestScores = score;
		}
		if (victory)
		{
			foreach (var handler in new List<BehaviorDamageHandler>(handlers.Values))
			{
				if (handler != null && handler.IsAlive && IsSurvivor(handler))
				{
					MissionManager.SimpleReportSurvivorSaves(map, 1, handler.name);
				}
			}
		}
		var ui = UIController.Instance;
		if (ui != null && ui.StateMachine != null && ui.StateMachine.getState<GameOverUIState>() != null)
		{
			ui.StateMachine.changeState<GameOverUIState>(true);
		}
	}

	#endregion

	#region Freezing and patrol

	/// <summary>
	/// Holds or releases all play: the spawn points' timers, the wave clock and the round time.
	/// </summary>
	public static void FreezeAll(bool isFreeze)
	{
		IsFrozen = isFreeze;
		FreezeAllDelegate = Raise(FreezeAllDelegate, isFreeze);
	}

	/// <summary>
	/// Holds or releases the enemies' spawning alone.
	/// </summary>
	public static void FreezeEnemies(bool isFreeze)
	{
		DoFreezeEnemies = Raise(DoFreezeEnemies, isFreeze);
	}

	/// <summary>
	/// Tells each listener; a listener whose object was destroyed is dropped instead.
	/// </summary>
	public static Action<T> Raise<T>(Action<T> listeners, T value)
	{
		if (listeners != null)
		{
			foreach (Action<T> listener in listeners.GetInvocationList())
			{
				if (listener.Target is UnityEngine.Object && (UnityEngine.Object)listener.Target == null)
				{
					listeners -= listener;
				}
				else
				{
					listener(value);
				}
			}
		}
		return listeners;
	}

	/// <summary>
	/// One of the patrol targets at random; without any, the defence building or this object.
	/// </summary>
	public static Transform GetRandomPatrolEmemyTarget()
	{
		var gm = Instance;
		if (gm == null)
		{
			return null;
		}
		if (gm.patrolTargets != null && gm.patrolTargets.Length > 0)
		{
			return gm.patrolTargets[UnityEngine.Random.Range(0, gm.patrolTargets.Length)];
		}
		return gm.defenceBuildingHandler != null ? gm.defenceBuildingHandler.transform : gm.transform;
	}

	#endregion
}
