/*
 * Rocket launcher that fires pooled copies of a rocket model found in its own hierarchy. Bullet
 * adds RocketBullet to the child named hjt_tou, found by a depth-first, case-insensitive search.
 * Activate sets that rocket's Range from the gun's AOE. SpawnProjectiles takes a clone from the
 * Projectile pool, hides the template and fires the clone from the operator transform.
 */
using System;
using UnityEngine;


public class RocketShooter : FPSWeaponShooter
{
	private RocketBullet bullet;


	public RocketBullet Bullet
	{
		get
		{
			if(bullet == null)
			{
				var template = FindInChildrean( m_Transform == null ? transform : m_Transform , "hjt_tou" );

				if(template != null)
				{
					bullet = template.gameObject.AddComponent<RocketBullet>();

					// Damage is copied only when the component is first added, so later gun
					// changes do not reach the rocket.
					bullet.Damage = thisGun.CurrentDamage;
				}
			}

			return bullet;
		}
	}

	private Transform FindInChildrean( Transform parent , string name )
	{
		foreach( Transform child in parent )
		{
			if( string.Equals( child.name , name , StringComparison.OrdinalIgnoreCase ) )
			{
				return child;
			}
			else
			{
				var found = FindInChildrean(child, name);

				if(found != null)
				{
					return found;
				}
			}
		}

		return null;
	}



	public override void Activate()
	{
		base.Activate();
		if(Bullet != null)
		{
			Bullet.Range = thisGun.AOE;
		}

	}

	protected override void SpawnProjectiles()
	{
		if(Bullet != null)
		{
			// The template is switched on only around the Spawn call and hidden afterwards,
			// leaving just the fired clone visible.
			Bullet.m_gameObject.SetActive(true);

			var spawned = PathologicalGames.PoolManager.Pools["Projectile"].Spawn(Bullet.m_transform,Bullet.m_transform.position, Bullet.m_transform.rotation);
			var rocket = spawned.GetComponent<RocketBullet>();
			
			Bullet.m_gameObject.SetActive(false);
			
			rocket.Fire(m_OperatorTransform);
		}
	}


	protected virtual void OnStop_Reload()
	{
		if(Bullet != null)
		{
			if(!Player.SetWeapon.Active)
			{
				// The template rocket reappears after a reload only when SetWeapon is not active.
				Bullet.m_gameObject.SetActive(true);
			}

		}
	}

	public override void SetGun(GunModel gun)
	{
		thisGun = gun;

		ProjectileTapFiringRate = ProjectileFiringRate;

		if(!String.IsNullOrEmpty(gun.Scope1))
		{
			SniperScope.EnabledScope.Add(gun.Scope1);
		}

		if(!String.IsNullOrEmpty(gun.Scope2))
		{
			SniperScope.EnabledScope.Add(gun.Scope2);
		}

		// X1 is added only when the list is still empty. Entries are not cleared here, so they
		// build up across SetGun calls.
		if(SniperScope.EnabledScope.Count == 0)
		{
			SniperScope.EnabledScope.Add("X1");
		}
	}
}
