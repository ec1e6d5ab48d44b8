// Replacement for UFPS's vp_FPWeapon and vp_FPWeaponShooter: a wielded weapon with a magazine, and its firing.
using UnityEngine;

/// <summary>
/// The weapon and its magazine. It answers the player's ammo events while enabled:
/// DepleteAmmo takes one round (fails when empty; always succeeds when MaxAmmoCount is 0, an
/// unlimited weapon), CurrentWeaponAmmoCount / CurrentWeaponMaxAmmoCount read the magazine, and
/// Reload may start when the magazine is not full and Clips (spare magazines, -1 = unlimited) is
/// not 0; it lasts ReloadDuration seconds and then fills the magazine.
/// </summary>
public class vp_FPWeapon : vp_Component
{
	public bool Wielded = true;
	public int AmmoCount = 0;
	public int MaxAmmoCount = 0;
	public int Clips = -1;
	public float ReloadDuration = 1f;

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
		Player.Reload.AutoDuration = Mathf.Max(ReloadDuration, 0.01f);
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
/// calls TryFire, which fires at most once per ProjectileFiringRate seconds if the weapon is
/// wielded, no weapon change is running and DepleteAmmo succeeds, else dry fires. Fire calls, in
/// order: PlayFireSound, SpawnProjectiles (after ProjectileSpawnDelay), ShowMuzzleFlash and
/// EjectShell (after ShellEjectDelay, when there is a ShellPrefab). Releasing the attack allows
/// the next shot ProjectileTapFiringRate after the last one.
/// </summary>
public class vp_FPWeaponShooter : vp_Component
{
	public GameObject ProjectilePrefab = null;
	public float ProjectileScale = 1f;
	public float ProjectileFiringRate = 0.3f;
	public float ProjectileTapFiringRate = 0.1f;
	public float ProjectileSpawnDelay = 0f;
	public int ProjectileCount = 1;
	public float ProjectileSpread = 0f;

	public GameObject MuzzleFlash = null;
	public float MuzzleFlashDuration = 0.05f;

	public GameObject ShellPrefab = null;
	public float ShellScale = 1f;
	public Vector3 ShellEjectDirection = new Vector3(1f, 1f, 1f);
	public Vector3 ShellEjectPosition = new Vector3(1f, 0f, 1f);
	public float ShellEjectVelocity = 0.2f;
	public float ShellEjectDelay = 0f;
	public float ShellEjectSpin = 0f;

	public AudioClip SoundFire = null;
	public AudioClip SoundDryFire = null;
	public Vector2 SoundFirePitch = new Vector2(1f, 1f);

	protected vp_FPWeapon m_FPSWeapon;
	protected Transform m_OperatorTransform;
	protected CharacterController m_CharacterController;
	protected float m_NextAllowedFireTime;
	protected float m_LastFireTime;
	private vp_FPPlayerEventHandler m_Player;
	private readonly vp_Timer.Handle m_MuzzleFlashTimer = new vp_Timer.Handle();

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
		if (Time.time < m_NextAllowedFireTime || Player.SetWeapon.Active || !m_FPSWeapon.Wielded)
			return;
		if (!Player.DepleteAmmo.Try())
		{
			DryFire();
			return;
		}
		Fire();
	}

	protected virtual void Fire()
	{
		m_LastFireTime = Time.time;
		m_NextAllowedFireTime = Time.time + ProjectileFiringRate - FireTimeTolerance;
		PlayFireSound();
		if (ProjectileSpawnDelay > 0f)
			vp_Timer.In(ProjectileSpawnDelay, SpawnProjectiles);
		else
			SpawnProjectiles();
		ShowMuzzleFlash();
		if (ShellPrefab != null)
		{
			if (ShellEjectDelay > 0f)
				vp_Timer.In(ShellEjectDelay, EjectShell);
			else
				EjectShell();
		}
	}

	protected virtual void PlayFireSound()
	{
		if (Audio == null || SoundFire == null)
			return;
		Audio.pitch = Random.Range(SoundFirePitch.x, SoundFirePitch.y);
		Audio.PlayOneShot(SoundFire);
	}

	protected virtual void SpawnProjectiles()
	{
		if (ProjectilePrefab == null)
			return;
		for (int v = 0; v < ProjectileCount; v++)
		{
			GameObject p = (GameObject)Object.Instantiate(ProjectilePrefab, m_OperatorTransform.position, m_OperatorTransform.rotation);
			p.transform.localScale = new Vector3(ProjectileScale, ProjectileScale, ProjectileScale);
			p.transform.Rotate(0f, Random.Range(-ProjectileSpread, ProjectileSpread), 0f);
		}
	}

	protected virtual void ShowMuzzleFlash()
	{
		if (MuzzleFlash == null)
			return;
		MuzzleFlash.SetActive(true);
		vp_Timer.In(MuzzleFlashDuration, HideMuzzleFlash, m_MuzzleFlashTimer);
	}

	private void HideMuzzleFlash()
	{
		if (MuzzleFlash != null)
			MuzzleFlash.SetActive(false);
	}

	protected virtual void EjectShell()
	{
		if (ShellPrefab == null)
			return;
		GameObject s = (GameObject)Object.Instantiate(ShellPrefab,
			m_OperatorTransform.position + m_OperatorTransform.TransformDirection(ShellEjectPosition), m_OperatorTransform.rotation);
		s.transform.localScale = new Vector3(ShellScale, ShellScale, ShellScale);
		if (s.rigidbody != null)
			s.rigidbody.AddForce(Transform.TransformDirection(ShellEjectDirection) * ShellEjectVelocity, ForceMode.Impulse);
	}

	/// <summary>Clicks, and holds fire until the attack is released.</summary>
	protected virtual void DryFire()
	{
		if (Audio != null && SoundDryFire != null)
		{
			Audio.pitch = Time.timeScale;
			Audio.PlayOneShot(SoundDryFire);
		}
		m_LastFireTime = Time.time;
		m_NextAllowedFireTime = float.MaxValue;
	}

	protected virtual void OnStop_Attack()
	{
		m_NextAllowedFireTime = Mathf.Min(m_NextAllowedFireTime, m_LastFireTime + ProjectileTapFiringRate);
	}
}
