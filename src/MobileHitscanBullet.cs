using System;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// The shot of a gun, spawned from the Projectile pool: on its first frame it casts along its
/// forward over Range and damages the first BehaviorDamageHandler hit, the defence building
/// excepted (a head-shot when the collider's object is named as a head); after LifeTime it goes
/// back to the pool (or is destroyed). FPSExplosion shares this timing with its own hit.
/// </summary>
public class MobileHitscanBullet : MonoBehaviour
{
	public float Damage = 10f;
	public float Range = 100f;
	public float LifeTime = 1f;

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
			Hit();
		}
		age += Time.deltaTime;
		if (age >= LifeTime)
		{
			Despawn();
		}
	}

	/// <summary>
	/// Damages the nearest handler along the ray.
	/// </summary>
	protected virtual void Hit()
	{
		var gm = GamingManager.Instance;
		if (gm == null)
		{
			return;
		}
		var hits = Physics.RaycastAll(transform.position, transform.forward, Range);
		if (hits == null)
		{
			return;
		}
		Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		foreach (var hit in hits)
		{
			if (hit.collider == null)
			{
				continue;
			}
			for (var t = hit.collider.transform; t != null; t = t.parent)
			{
				BehaviorDamageHandler handler;
				if (gm.GameObjectBehaviorHandlers.TryGetValue(t.gameObject, out handler) && handler.IsAlive
					&& handler != gm.defenceBuildingHandler)
				{
					bool headShot = hit.collider.name.IndexOf("head", StringComparison.OrdinalIgnoreCase) >= 0;
					handler.Damage(Damage, headShot);
					return;
				}
			}
		}
	}

	void Despawn()
	{
		SpawnPool pool;
		if (PoolManager.Pools.TryGetValue(GlobalKeys.PoolProjectiles, out pool) && pool.IsSpawned(transform))
		{
			pool.Despawn(transform);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
