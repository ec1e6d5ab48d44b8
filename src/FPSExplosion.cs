using PathologicalGames;
using UnityEngine;

/// <summary>
/// A rocket's blast: on its first frame it damages every living BehaviorDamageHandler within
/// Radius by Damage (the defence building excepted), then after LifeTime goes back to its effect
/// pool (or is destroyed). parentCollider is the rocket's own collider, never the blast's target.
/// </summary>
public class FPSExplosion : MonoBehaviour
{
	public float Damage = 100f;
	public float Radius = 5f;
	public float LifeTime = 2f;
	public Collider parentCollider;

	bool pending;
	float age;

	void OnEnable()
	{
		pending = true;
		age = 0f;
	}

	void Update()
	{
		if (pending)
		{
			pending = false;
			Explode();
		}
		age += Time.deltaTime;
		if (age >= LifeTime)
		{
			Despawn();
		}
	}

	/// <summary>
	/// Returns how many handlers it damaged.
	/// </summary>
	public int Explode()
	{
		var gm = GamingManager.Instance;
		if (gm == null)
		{
			return 0;
		}
		int count = 0;
		var center = transform.position;
		foreach (var handler in new System.Collections.Generic.List<BehaviorDamageHandler>(gm.GameObjectBehaviorHandlers.Values))
		{
			if (handler == null || !handler.IsAlive || !handler.gameObject.activeInHierarchy || handler == gm.defenceBuildingHandler)
			{
				continue;
			}
			if (parentCollider != null && handler.gameObject == parentCollider.gameObject)
			{
				continue;
			}
			if (Vector3.Distance(handler.transform.position, center) <= Radius)
			{
				handler.Damage(Damage);
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Back to the effect pool that spawned it, else destroyed.
	/// </summary>
	void Despawn()
	{
		foreach (var name in new[] { GlobalKeys.PoolProjectileEffect, GlobalKeys.PoolDeathSpawnObjects })
		{
			SpawnPool pool;
			if (PoolManager.Pools.TryGetValue(name, out pool) && pool.IsSpawned(transform))
			{
				pool.Despawn(transform);
				return;
			}
		}
		Destroy(gameObject);
	}
}
