using UnityEngine;


/// <summary>
/// Shots are taken from the "Projectile" pool and shells from the "Shell" pool, so both pools must
/// exist before this component fires.
/// </summary>
[RequireComponent(typeof(vp_FPWeapon))]
public class FPSWeaponShooter : vp_FPWeaponShooter {

	protected GunModel thisGun = null;  //枪的参数
	protected FPSWeaponSniperScope sniperScope;

	public bool isShowMuzzleFlash = true;   //是否显示开枪火花

	protected FPSWeaponSniperScope SniperScope
	{
		get
		{
			if (sniperScope == null)
			{
				sniperScope = this.GetComponent<FPSWeaponSniperScope>();
			}
			return sniperScope;
		}
	}
	
	/// <summary>
	/// 发射子弹
	/// </summary>
	protected override void SpawnProjectiles()
	{
		for (int v = 0; v < ProjectileCount; v++)
		{
			if (ProjectilePrefab != null)
			{
				Transform p = null;
				
				//从对象池里拿子弹，而不是生成
				p = PathologicalGames.PoolManager.Pools["Projectile"]
					.Spawn(ProjectilePrefab.transform, m_OperatorTransform.position, m_OperatorTransform.rotation);
				
				// Pooled instances may keep the scale from an earlier use, so it is reset on every
				// spawn.
				p.localScale = new Vector3(ProjectileScale, ProjectileScale, ProjectileScale);

				// random roll around the local Z axis
				p.Rotate(0, 0, Random.Range(0, 360));
				
				// apply spread (in local space, so it is calculated based on its own orientation)
				p.Rotate(0, Random.Range( -ProjectileSpread, ProjectileSpread), 0);
				
			}
		}
	}
	
	//弹壳抛出
	protected override void EjectShell()
	{
		if (ShellPrefab == null)
		{ 
			return;
		}
		
		Transform brass = null;
		
		//scale 和 tag 可能保持了原始数据，修改一下
		brass = PathologicalGames.PoolManager.Pools["Shell"].Spawn(ShellPrefab.transform,  
			m_OperatorTransform.position +
				m_OperatorTransform.TransformDirection(ShellEjectPosition),
			m_OperatorTransform.rotation);
		
		brass.localScale = new Vector3(ShellScale, ShellScale, ShellScale);

		// The layer is set on every spawn, along with scale, because a pooled shell may still
		// carry its earlier state.
		vp_Layer.Set(brass.gameObject, 29, false);
		
		
		if (brass.rigidbody)
		{
			Vector3 f = transform.TransformDirection(ShellEjectDirection) * ShellEjectVelocity;
			brass.rigidbody.AddForce(f, ForceMode.Impulse);
		}
		
		if (m_CharacterController)
		{
			// IF MOVING: add the controller's velocity to the shell's velocity
			Vector3 v = m_CharacterController.velocity;
			brass.rigidbody.AddForce(v, ForceMode.VelocityChange);
		}
		
		// IF ENABLED: add angular velocity to shell
		if (ShellEjectSpin > 0.0f)
		{
			// A coin flip picks the sign, so shells spin one way or the other about equally often.
			if (Random.value > 0.5f)
				brass.rigidbody.AddRelativeTorque((-Random.rotation.eulerAngles) * ((ShellEjectSpin)));
			else
				brass.rigidbody.AddRelativeTorque((Random.rotation.eulerAngles) * ((ShellEjectSpin)));
		}
	}
	
	public override void TryFire()
	{
		if (Time.time < m_NextAllowedFireTime)
			return;
		
		// don't fire if current weapon is changing weapons
		if (Player.SetWeapon.Active)
			return;
		
		// don't fire if current weapon isn't wielded (this also prevents fire if weapon not in use)
		if (!m_FPSWeapon.Wielded)
			return;

		// A failed deplete means the magazine is empty. A reload is tried first, and the weapon
		// dry fires only if the reload cannot start.
		if (!Player.DepleteAmmo.Try.Invoke()) // deplete one round from current weapon's ammo count
		{
			// no ammo left: try to reload, otherwise dry fire and early out
			if (!Player.Reload.TryStart(true))
				DryFire();
			return;
		}
		
		Fire();
		
		// This is checked after Fire, so the shot that empties the magazine still fires and the
		// reload follows 0.2 s later. Weapons whose max ammo is zero never auto-reload.
		if (Player.CurrentWeaponAmmoCount.Get() == 0 && Player.CurrentWeaponMaxAmmoCount.Get() > 0)
		{
			//弹药消耗完，换弹夹
			vp_Timer.In( 0.2f, ReloadWeapon);
		}
		
	}

	protected virtual void ReloadWeapon()
	{
		Player.Reload.TryStart(true);
	}

	protected override void ShowMuzzleFlash() 
	{
		if (isShowMuzzleFlash)
		{
			base.ShowMuzzleFlash();
		}
	}
		
	
	public virtual void SetGun(GunModel gun)
	{
		thisGun = gun;

		//子弹信息
		MobileHitscanBullet bullet = ProjectilePrefab.GetComponentsInChildren<MobileHitscanBullet>(true)[0];
		bullet.Damage = gun.CurrentDamage;
		bullet.Range = gun.Range;
		// For example, 600 rounds per minute gives 0.1 s between shots. Tap fire uses the same
		// interval.
		ProjectileFiringRate = 60f / gun.FrequencyPerMin;  //射速
		ProjectileTapFiringRate = ProjectileFiringRate;

		if (!string.IsNullOrEmpty(gun.Scope1))
		{
			SniperScope.EnabledScope.Add(gun.Scope1);
		}
		
		if (!string.IsNullOrEmpty(gun.Scope2))
		{
			SniperScope.EnabledScope.Add(gun.Scope2);
		}
		
		// "X1" is the fallback, so zooming always finds at least one scope entry.
		if (SniperScope.EnabledScope.Count == 0)
		{
			SniperScope.EnabledScope.Add("X1");
		}
	}

	protected override void PlayFireSound()
	{
		if (Audio == null)
			return;

		// Scaling by timeScale lowers the pitch in slow motion.
		Audio.pitch = Random.Range(SoundFirePitch.x, SoundFirePitch.y) * Time.timeScale;
		Audio.PlayOneShot(SoundFire);
	}
}
