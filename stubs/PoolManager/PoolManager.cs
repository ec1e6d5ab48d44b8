// Replacement for PathologicalGames' PoolManager (PoolManager, SpawnPool): pools of reusable instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	/// <summary>Pools by name. A destroyed pool counts as absent.</summary>
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				SpawnPool pool;
				if (!TryGetValue(key, out pool))
				{
					throw new KeyNotFoundException("A SpawnPool named '" + key + "' is not in PoolManager.Pools");
				}
				return pool;
			}
		}

		/// <summary>Creates a GameObject "(name)Pool" holding a new SpawnPool named poolName.</summary>
		public SpawnPool Create(string poolName)
		{
			return new GameObject(poolName + "Pool").AddComponent<SpawnPool>();
		}

		public void Add(SpawnPool pool)
		{
			SpawnPool old;
			if (TryGetValue(pool.poolName, out old))
			{
				Debug.LogError("A pool with the name " + pool.poolName + " already exists");
				return;
			}
			pools[pool.poolName] = pool;
		}

		public bool Remove(SpawnPool pool)
		{
			SpawnPool found;
			return pools.TryGetValue(pool.poolName, out found) && ReferenceEquals(found, pool) && pools.Remove(pool.poolName);
		}

		public bool ContainsKey(string poolName)
		{
			SpawnPool pool;
			return TryGetValue(poolName, out pool);
		}

		public bool TryGetValue(string poolName, out SpawnPool spawnPool)
		{
			if (pools.TryGetValue(poolName, out spawnPool) && spawnPool == null)
			{
				pools.Remove(poolName);
				spawnPool = null;
			}
			return spawnPool != null;
		}
	}

	/// <summary>
	/// A pool on a GameObject; in Awake it registers in PoolManager.Pools under poolName (by default
	/// the object's name without its trailing "Pool"), and leaves on destroy. Spawn reuses a despawned instance of
	/// the prefab or makes a new one (named prefab name + number), sets its position and rotation,
	/// puts it under parent (or under the pool unless dontReparent) and activates it; Despawn
	/// deactivates it and keeps it for reuse.
	/// </summary>
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public bool dontReparent;

		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
		readonly Dictionary<Transform, Transform> spawned = new Dictionary<Transform, Transform>();
		int made;

		public Transform group { get { return transform; } }

		void Awake()
		{
			if (string.IsNullOrEmpty(poolName))
			{
				// Only the trailing "Pool" is dropped, so Create("ParticlesPool") registers as ParticlesPool.
				poolName = gameObject.name.Replace("(Clone)", "");
				poolName = poolName.EndsWith("Pool") ? poolName.Substring(0, poolName.Length - 4) : poolName;
			}
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, prefab.position, prefab.rotation, null);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefab, pos, rot, null);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free))
			{
				despawned[prefab] = free = new List<Transform>();
			}
			Transform inst = null;
			while (free.Count > 0 && inst == null)
			{
				inst = free[0];
				free.RemoveAt(0);
			}
			if (inst != null)
			{
				inst.position = pos;
				inst.rotation = rot;
			}
			else
			{
				inst = ((GameObject)Instantiate(prefab.gameObject, pos, rot)).transform;
				inst.name = prefab.name + (++made).ToString("000");
			}
			spawned[inst] = prefab;
			if (parent != null)
			{
				inst.parent = parent;
			}
			else if (!dontReparent && inst.parent != group)
			{
				inst.parent = group;
			}
			inst.gameObject.SetActive(true);
			return inst;
		}

		public bool IsSpawned(Transform instance)
		{
			return instance != null && spawned.ContainsKey(instance);
		}

		/// <summary>Deactivates the instance and keeps it for reuse.</summary>
		public void Despawn(Transform instance)
		{
			Transform prefab;
			if (instance == null || !spawned.TryGetValue(instance, out prefab))
			{
				Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " not found in SpawnPool");
				return;
			}
			spawned.Remove(instance);
			despawned[prefab].Add(instance);
			instance.gameObject.SetActive(false);
			if (!dontReparent && instance.parent != group)
			{
				instance.parent = group;
			}
		}
	}
}
