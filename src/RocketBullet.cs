/*
 * Pooled rocket that flies in a straight line from the shooter's pose and explodes on the first
 * hit found at least one unit from its launch point. Awake records its resting pose under its
 * parent and sets up a disabled trigger SphereCollider and a Rigidbody with no gravity. Fire
 * detaches and arms the rocket. Update then moves it by Speed times frame time until OnHit returns
 * it to the Projectile pool and spawns the explosion with this rocket's Range and Damage.
 * GetForward, HitTest and UpdateTransform are virtual, so a subclass can change the flight path
 * and the collision test.
 */
using System;
using UnityEngine;

public  class RocketBullet : MonoBehaviour
{
	public  Transform m_transform;

	public  GameObject m_gameObject;

	public  float Range = 100f;

	public  float Speed = 120f;

	public  float Damage;

	private  Transform defParent;
		
	private  Vector3 defaultLocalPos;
		
	private  Quaternion defaultLocalRot;
		
	private  GameObject explosionSpawnItem;

	public GameObject ExplosionSpawnItem 
	{
		get
		{
			if(explosionSpawnItem == null)
			{
				// Loaded once per rocket and cached. The same asset is instantiated at every
				// impact.
				explosionSpawnItem = GamingResourceManager.Load<GameObject>("Game/ExplosionSpawnItem");
			}
			return explosionSpawnItem;
		}
	}

	private FPSExplosion explosion;

	public FPSExplosion Explosion
	{
		get
		{
			if(explosion == null)
			{
				// Takes the first FPSExplosion in the prefab, including inactive children. A
				// prefab without one throws here.
				explosion = ExplosionSpawnItem.GetComponentsInChildren<FPSExplosion>(true)[0];
			}
			return explosion;
		}
	}

	protected  Vector3 OrigForward;
		
	protected  Vector3 StartPos;

	protected  bool isFired;

	protected  Rigidbody m_rigidbody;

	protected  SphereCollider sphereCollider;

	private vp_Timer.Handle fallbackTimer;

	private void Awake()
	{
		m_transform = transform;

		m_gameObject = gameObject;

		defParent = m_transform.parent;
		defaultLocalPos = m_transform.localPosition;
		defaultLocalRot = m_transform.localRotation;
		fallbackTimer = new vp_Timer.Handle();

		sphereCollider = collider as SphereCollider;

		if (sphereCollider == null )
		{
			sphereCollider = m_gameObject.AddComponent<SphereCollider>();
		}

		sphereCollider.isTrigger = true;
		sphereCollider.radius = .3f;
		sphereCollider.center = Vector3.zero;
		sphereCollider.enabled = false;


		m_rigidbody = rigidbody;

		if (m_rigidbody == null)
		{
			m_rigidbody = m_gameObject.AddComponent<Rigidbody> ();
		}

		m_rigidbody.useGravity = false;
		m_rigidbody.angularDrag = 0;
		m_rigidbody.drag = 0;

		// Links the explosion to this rocket's collider. Reading Explosion also forces the prefab
		// to load during Awake.
		Explosion.parentCollider = sphereCollider;
	}

	public  void ResetPosition()
	{
		m_rigidbody.velocity = Vector3.zero;

		m_gameObject.SetActive(true);

		m_transform.parent = defParent;
		m_transform.localPosition = defaultLocalPos;
		m_transform.localRotation = defaultLocalRot;

	}

	public  void Fire( Transform m_OperatorTransform )
	{
		m_transform.parent = null;

		sphereCollider.enabled = true;

		vp_Layer.Set(m_gameObject,29);

		m_rigidbody.velocity = Vector3.zero;

		m_transform.position = m_OperatorTransform.position;

		m_transform.rotation = m_OperatorTransform.rotation;

		StartPos = m_transform.position;

		OrigForward = m_transform.forward;

		// Fallback detonation after five seconds. It is skipped if the rocket is already
		// despawned, which leaves it inactive; firing the pooled rocket again replaces it.
		vp_Timer.In(5, delegate() {
		                    if(m_gameObject.activeInHierarchy)
		                    {
		                    	OnHit();
		                    }
		                }, fallbackTimer);

		isFired = true;

	}

	protected virtual Vector3 GetForward(float deltaTime)
	{
		return OrigForward * Speed * deltaTime;
	}

	protected virtual RaycastHit[] HitTest( Vector3 forward )
	{
		var direction = m_transform.forward;
		// Casts from one unit behind the rocket along its current forward, over this frame's step
		// plus 1.5. A target just passed or just ahead is still found.
		var hitinfo = Physics.SphereCastAll( m_transform.position - direction ,0.075f ,
		                                    direction, forward.magnitude + 1.5f, -1814677813);
		return hitinfo;
	}

	private void OnHit()
	{
		m_rigidbody.velocity = Vector3.zero;

		PathologicalGames.PoolManager.Pools["Projectile"].Despawn(m_transform);

		// The blast takes this rocket's range and damage (the gun's AOE and damage, which
		// RocketShooter sets), as the loaded explosion prefab is shared by every rocket.
		Explosion.Range = Range;
		Explosion.Damage = Damage;
		vp_Utility.Instantiate(ExplosionSpawnItem, m_transform.position, m_transform.rotation);

		isFired = false;

	}

	void Update()
	{
		if( isFired )
		{
			float sqrDistance;

			var forward = GetForward( Time.deltaTime );

			var nextPos = m_transform.position + forward;

			var hitinfo = HitTest(forward);

			if( hitinfo != null )
			{
				for (int i = 0; i < hitinfo.Length; i++) 
				{
					var info = hitinfo[i];

					sqrDistance = (info.point - StartPos ).sqrMagnitude;

					// Hits closer than one unit to StartPos are skipped, so nothing at the muzzle
					// sets it off at once. For example, a hit 0.8 units away gives sqrDistance
					// 0.64 and is ignored.
					if (sqrDistance >= 1f) 
					{
						m_transform.position = info.point;
						OnHit();
						return;
					}
				}
			}
			// With no qualifying hit, the rocket moves the full step. For example, Speed 120 times
			// 0.02 s gives 2.4 units.
			UpdateTransform(nextPos);
		}
	}

	protected virtual void UpdateTransform(Vector3 pos)
	{
		m_transform.position = pos;
	}
}
