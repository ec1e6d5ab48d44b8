using UnityEngine;

/// <summary>
/// A rocket's blast: on its first frame it damages every living BehaviorDamageHandler within
/// Range (its radius) by Damage (the defence building excepted), then after LifeTime it is
/// destroyed, with the timing of MobileHitscanBullet. parentCollider is the rocket's own collider,
/// never the blast's target.
/// </summary>
public class FPSExplosion : MobileHitscanBullet
{
	public Collider parentCollider;

	protected override void Hit()
	{
		var gm = GamingManager.Instance;
		if (gm == null)
		{
			return;
		}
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
			if (Vector3.Distance(handler.transform.position, center) <= Range)
			{
				handler.Damage(Damage);
			}
		}
	}
}
