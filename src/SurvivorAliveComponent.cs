/*
 * While enabled, keeps a pooled particle effect from "ParticlesPool" above this object. It is
 * spawned at effectPositionOffSet and parented so it follows. Awake resolves the prefab by loading
 * the localized form of effectNameWithOutLocalized.
 */
using UnityEngine;
using PathologicalGames;

public class SurvivorAliveComponent : MonoBehaviour
{
	[SerializeField]
	private Vector3 effectPositionOffSet = new Vector3(0f, 4f, 0f);
	[SerializeField]
		private string effectNameWithOutLocalized;

	private Transform effectPrefab;
	private Transform runningEffect;
	private Transform m_Transform;
	
	private void Awake()
	{
		m_Transform = base.transform;
		
		effectPrefab = GamingResourceManager.Load<Transform>(Localization.Get(effectNameWithOutLocalized));;
	}
	
	private void OnEnable()
	{
		runningEffect = PathologicalGames.PoolManager.Pools["ParticlesPool"].Spawn(effectPrefab, m_Transform.position + effectPositionOffSet, effectPrefab.rotation);
		// Parenting carries the effect with the object until OnDisable returns it to the pool.
		runningEffect.parent = m_Transform;
	}
	
	private void OnDisable()
	{
		// When the pool is no longer registered, the despawn is skipped and runningEffect keeps
		// its reference.
		if (PathologicalGames.PoolManager.Pools.ContainsKey("ParticlesPool"))
		{
			PathologicalGames.PoolManager.Pools["ParticlesPool"].Despawn(runningEffect);
			runningEffect = null;
		}
	}
}
