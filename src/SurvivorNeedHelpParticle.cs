/*
 * Shows at most one pooled help particle at a time. Awake loads the effect prefab by a localized
 * name. ShowHelpAt spawns it from the shared particle pool, offset by the prefab's own position.
 * HideHelp, or disabling the object, returns it to the pool.
 */
using UnityEngine;
using PathologicalGames;
using System.IO;

public class SurvivorNeedHelpParticle : MonoBehaviour
{
    Transform helpParticle;
    
    Vector3 positionfix = Vector3.zero;

    bool isPlaying;

    Transform playingParticle;

    void Awake()
    {
        string particlePath =  Path.Combine("Effects", Localization.Get("prefab-help"));
        var particlePrefab = GamingResourceManager.Load<GameObject>(particlePath);
        helpParticle = particlePrefab.transform; 
        
        // The prefab's stored position serves as an offset added to every spawn position.
        positionfix = helpParticle.position;
    }

    public void ShowHelpAt(Vector3 position)
    {
        if (helpParticle ==null || isPlaying)
        {
            return;
        }
        // isPlaying blocks a second spawn until HideHelp despawns the first one.
        playingParticle = PoolManager.Pools["ParticlesPool"].Spawn(helpParticle, position+positionfix, Quaternion.identity);
        isPlaying = true;
    }

    
	public void HideHelp()
	{
		if (playingParticle ==null || !isPlaying)
		{
			return;
		}
		PoolManager.Pools["ParticlesPool"].Despawn(playingParticle);
		isPlaying = false;
	}

    void OnDisable()
    {
        HideHelp();
    }
}
