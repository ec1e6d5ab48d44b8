/*
 * Schedules pooled enemy spawns at this point's position for numbered waves. Awake groups the
 * serialized EnemyWaves entries by WaveID and sorts each group by Index. When EnemyWaveManager
 * raises DoEnemyWave, each entry in the group is scheduled with a running delay that grows by the
 * previous entry's Duration each time Index changes. Every enemy gets a vp_Timer whose handle is
 * kept so that it can be paused when the game leaves the playing state or a freeze event fires,
 * and resumed later.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;


#region EnemySpawnModel

[System.Serializable]
public class EnemySpawnModel : System.IComparable
{

    public int waveID;

    public int index;

    public float duration;

    public string enemyName;

    public int enemyCount;


    private Transform enemy;
	


    #region properties

    public int WaveID
    {
        get
        {
            return this.waveID;
        }
        set
        {
            this.waveID = value;
        }
    }


    public string EnemyName
    {

        get
        {
            return this.enemyName;
        }

        set
        {
            this.enemyName = value;
        }
    }

    public int EnemyCount
    {
        get
        {
            return this.enemyCount;
        }

        set
        {
            this.enemyCount = value;
        }
    }

    public int Index
    {
        get
        {
            return this.index;
        }

        set
        {
            this.index = value;
        }
    }

    public float Duration
    {
        get
        {
            return this.duration;
        }

        set
        {
            this.duration = value;
        }
    }

    /// <summary>
    /// Orders by WaveID, then by Index: (wave 1, index 2) sorts before (wave 2, index 0).
    /// </summary>
    public int CompareTo(object obj)
    {
        EnemySpawnModel info = obj as EnemySpawnModel;
        if (info == null)
            throw new System.ArgumentException("obj is not an EnemySpawnModel");

        int res = this.WaveID.CompareTo(info.WaveID);
        if (res == 0)
            res = this.Index.CompareTo(info.Index);
        return res;
    }

    #endregion


	/// <summary>
	/// Loads "Human/{EnemyName}" on first access and caches it; a null result is loaded again on
	/// the next access.
	/// </summary>
	public Transform Enemy {
		get {
			if (enemy == null) {
				enemy = GamingResourceManager.Load<Transform> (string.Format ("Human/{0}", this.EnemyName));
			}
			return enemy;
		}
	}
		
	public override string ToString ()
	{
		return string.Format ("[EnemySpawnModel: WaveID={0}, EnemyName={1}, EnemyCount={2}, Index={3}, Duration={4}]", WaveID, EnemyName, EnemyCount, Index, Duration);
	}
}

#endregion


public class EnemySpawnPoint : MonoBehaviour
{
	#region Variables

	protected Transform _transform;

	protected SpawnPool humanoidPool;

	public EnemySpawnModel[] EnemyWaves;

	protected Dictionary<int,List<EnemySpawnModel>> enemyWaveDictionary = new Dictionary<int, List<EnemySpawnModel>> ();
	protected List<vp_Timer.Handle> timerHandles = new List<vp_Timer.Handle> ();

	#endregion


	#region Properties

	/// <summary>
	/// Reuses the pool named "Humanoid" or creates it; dontReparent is set only when the pool is
	/// created here.
	/// </summary>
	protected SpawnPool HumanoidPool {
		get {
			if (this.humanoidPool == null && !PoolManager.Pools.TryGetValue ("Humanoid", out this.humanoidPool)) {

				this.humanoidPool = PoolManager.Pools.Create ("Humanoid");				
                this.humanoidPool.dontReparent = true;
			}

            return this.humanoidPool;
		}
	}

	#endregion

	#region System Functions

    protected virtual void Awake ()
	{
		_transform = transform;
		for (int i = 0; i < EnemyWaves.Length; i++) {
			EnemySpawnModel esm = EnemyWaves [i];
			List<EnemySpawnModel> models = null;
			if (!enemyWaveDictionary.TryGetValue (esm.WaveID, out models)) {
				models = new List<EnemySpawnModel> ();
				models.Add (esm);
				enemyWaveDictionary.Add (esm.WaveID, models);
			} else {
				models.Add (esm);
			}
		}

		foreach (List<EnemySpawnModel> models in enemyWaveDictionary.Values) {
			models.Sort (
				delegate(EnemySpawnModel x, EnemySpawnModel y) {
					return x.Index.CompareTo (y.Index);
				}
			);

		}

		// Subscribed in Awake rather than OnEnable, so freeze and unfreeze follow state changes
		// even while this component is disabled.
		GamingManager.Instance.Machine.onStateChanged += OnGamingStateChanged;
	}


	void OnGamingStateChanged ()
	{		
        if ( GamingManager.Instance.Machine.currentState is GamingStatePlaying)
        {
            FreezeEnemies(false);
        }
		else
		{
            //Stop all active enemy spawner.
            FreezeEnemies(true);
        }		
	}
	

    void OnEnable ()
    {
        EnemyWaveManager.DoEnemyWave += DoEnemyWave;
        GamingManager.DoFreezeEnemies += FreezeEnemies;
        GamingManager.FreezeAllDelegate += FreezeEnemies;
    }

    void OnDisable ()
    {
        EnemyWaveManager.DoEnemyWave -= DoEnemyWave;
        GamingManager.DoFreezeEnemies -= FreezeEnemies;
        GamingManager.FreezeAllDelegate -= FreezeEnemies;
    }

    void Start ()
	{
	}
    #endregion

    #region Methods

    void DoEnemyWave (int waveIndex)
	{
		if (!enabled)
			return;
		List<EnemySpawnModel> models = null;		
		// Only finished handles are dropped here; pending spawns from an earlier wave still fire.
		ClearTimerHandler ();
		if (enemyWaveDictionary.TryGetValue (waveIndex, out models)) {
            int count = models.Count;
			float delay = 0;
			int lastIndex = 0;
            for (int i = 0; i < count; i++)
            {
				// Entries with the same Index start together; a new Index adds the Duration of the
				// entry just before it. For indices 0, 0, 1 with durations 5, 5, 3, the first two
				// start at 0 and the third at 5.
				if (i > 0 &&  lastIndex != models [i].Index) {
					delay +=  models [i - 1].Duration;
				}
				lastIndex = models [i].Index;
				DoEnemySpawn (delay, models [i]);
			}
		}
	}

	void ClearTimerHandler ()
	{
		for (int i = timerHandles.Count - 1; i >=0; i--) {
			if (!timerHandles [i].Active) {
				timerHandles.RemoveAt (i);
			}
		}
	}

	void DoEnemySpawn (float delay, EnemySpawnModel spawner)
	{
        if (spawner == null)
        {
            return;
        }

		int count = spawner.EnemyCount;
		for (int i = 0; i < count; i++) {			
			// Each enemy adds a random 0.1 to Duration-0.1 to this local delay, so enemies of one
			// entry are staggered. For base 5 and Duration 2, the first spawns between 5.1 and
			// 6.9, and each later one spawns after the one before it.
			delay += Random.Range (0.1f, spawner.Duration - 0.1f);
			vp_Timer.Handle handle = new vp_Timer.Handle ();
			// Only timed spawns are tracked; a spawn with no delay happens at once and cannot be
			// frozen.
			if (delay > 0) {
				vp_Timer.In (delay, new vp_Timer.ArgCallback(SpawnEnemy), spawner, handle);
				timerHandles.Add (handle);
			} else {
				SpawnEnemy (spawner);
			}
		}
	}

    protected virtual void SpawnEnemy(object data)
    {
        EnemySpawnModel model = data as EnemySpawnModel;
        if (model != null)
        {
            // Spawns at this point's position and rotation, then moves the instance to the scene
            // root.
            Transform t = HumanoidPool.Spawn(model.Enemy, this._transform.position, this._transform.rotation);
            t.name = model.EnemyName;
            t.parent = null;

        }
    }

	void FreezeEnemies (bool isFreeze)
	{
		// Finished handles still in the list are set too; they are only removed at the next wave.
		for (int i = timerHandles.Count-1; i >=0; i--) {
            timerHandles[i].Paused = isFreeze;
		}
	}

	#endregion
}
