// Replacement for UFPS's vp_FPWeapon and vp_FPWeaponShooter: a wielded weapon with a magazine, and its firing.
using UnityEngine;

/// <summary>
/// The weapon and its magazine. It answers the player's ammo events while enabled:
/// DepleteAmmo takes one round (fails when empty; always succeeds when MaxAmmoCount is 0, an
/// unlimited weapon), CurrentWeaponAmmoCount / CurrentWeaponMaxAmmoCount read the magazine, and
/// Reload may start when the magazine is not full and Clips (spare magazines, -1 = unlimited) is
/// not 0; it lasts a second and then fills the magazine.
/// </summary>
public class vp_FPWeapon : vp_Component
{
	public bool Wielded = true;
	public int AmmoCount = 0;
	public int MaxAmmoCount = 0;
	public int Clips = -1;

	protected vp_FPPlayerEventHandler Player
	{
		get { return EventHandler as vp_FPPlayerEventHandler; }
	}

	protected virtual bool OnAttempt_DepleteAmmo()
	{
		if (MaxAmmoCount == 0)
			return true;
		if (AmmoCount <= 0)
			return false;
		AmmoCount--;
		return true;
	}

	protected virtual int OnValue_CurrentWeaponAmmoCount
	{
		get { return AmmoCount; }
		set { AmmoCount = value; }
	}

	protected virtual int OnValue_CurrentWeaponMaxAmmoCount
	{
		get { return MaxAmmoCount; }
		set { MaxAmmoCount = value; }
	}

	protected virtual bool CanStart_Reload()
	{
		return Wielded && MaxAmmoCount > 0 && AmmoCount < MaxAmmoCount && Clips != 0;
	}

	protected virtual void OnStart_Reload()
	{
		Player.Reload.AutoDuration = 1f;
	}

	protected virtual void OnStop_Reload()
	{
		AmmoCount = MaxAmmoCount;
		if (Clips > 0)
			Clips--;
	}
}

/// <summary>
/// Fires while the player's Attack activity is active (and no reload runs): each frame Update
/// calls TryFire. Fire calls, in order: PlayFireSound, SpawnProjectiles, ShowMuzzleFlash and
/// EjectShell (when there is a ShellPrefab); it allows the next shot ProjectileFiringRate seconds
/// later, and DryFire holds fire until the attack is released. Releasing the attack allows the
/// next shot ProjectileTapFiringRate after the last one. The game's shooter gives TryFire, the
/// sound, the projectiles and the shells; no muzzle flash is shown here.
/// </summary>
public class vp_FPWeaponShooter : vp_Component
{
	public GameObject ProjectilePrefab = null;
	public float ProjectileScale = 1f;
	public float ProjectileFiringRate = 0.3f;
	public float ProjectileTapFiringRate = 0.1f;
	public int ProjectileCount = 1;
	public float ProjectileSpread = 0f;

	public GameObject ShellPrefab = null;
	public float ShellScale = 1f;
	public Vector3 ShellEjectDirection = new Vector3(1f, 1f, 1f);
	public Vector3 ShellEjectPosition = new Vector3(1f, 0f, 1f);
	public float ShellEjectVelocity = 0.2f;
	public float ShellEjectSpin = 0f;

	public AudioClip SoundFire = null;
	public Vector2 SoundFirePitch = new Vector2(1f, 1f);

	protected vp_FPWeapon m_FPSWeapon;
	protected Transform m_OperatorTransform;
	protected CharacterController m_CharacterController;
	protected float m_NextAllowedFireTime;
	protected float m_LastFireTime;
	private vp_FPPlayerEventHandler m_Player;

	// Frame times are summed floats: a shot may come this much early, so that a rate of 0.1 s
	// at 30 frames a second fires every third frame.
	private const float FireTimeTolerance = 0.001f;

	protected vp_FPPlayerEventHandler Player
	{
		get
		{
			if (m_Player == null && EventHandler != null)
				m_Player = (vp_FPPlayerEventHandler)EventHandler;
			return m_Player;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_FPSWeapon = GetComponent<vp_FPWeapon>();
		if (m_FPSWeapon == null)
			m_FPSWeapon = gameObject.AddComponent<vp_FPWeapon>();
		FindOperator();
	}

	protected override void Start()
	{
		base.Start();
		FindOperator();
	}

	/// <summary>Shots leave from the first-person camera above the weapon (else the weapon itself).</summary>
	private void FindOperator()
	{
		m_OperatorTransform = Transform;
		for (Transform t = Transform; t != null; t = t.parent)
		{
			if (t.GetComponent<vp_FPCamera>() != null)
			{
				m_OperatorTransform = t;
				break;
			}
		}
		m_CharacterController = Root.GetComponent<CharacterController>();
	}

	protected override void Update()
	{
		base.Update();
		if (Player != null && Player.Attack.Active && !Player.Reload.Active)
			TryFire();
	}

	public virtual void TryFire()
	{
	}

	protected virtual void Fire()
	{
		m_LastFireTime = Time.time;
		m_NextAllowedFireTime = Time.time + ProjectileFiringRate - FireTimeTolerance;
		PlayFireSound();
		SpawnProjectiles();
		ShowMuzzleFlash();
		if (ShellPrefab != null)
			EjectShell();
	}

	protected virtual void PlayFireSound()
	{
	}

	protected virtual void SpawnProjectiles()
	{
	}

	protected virtual void ShowMuzzleFlash()
	{
	}

	protected virtual void EjectShell()
	{
	}

	/// <summary>Holds fire until the attack is released.</summary>
	protected virtual void DryFire()
	{
		m_LastFireTime = Time.time;
		m_NextAllowedFireTime = float.MaxValue;
	}

	protected virtual void OnStop_Attack()
	{
		m_NextAllowedFireTime = Mathf.Min(m_NextAllowedFireTime, m_LastFireTime + ProjectileTapFiringRate);
	}
}
