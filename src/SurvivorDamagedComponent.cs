/*
 * While enabled, repeatedly plays a random damage sound from the handler's DamageSoundArray. Names
 * are localized before loading from "Audios/". Each call waits the clip length plus a random gap
 * between minSoundDelay and maxSoundDelay.
 */
using UnityEngine;
using System.Collections;

public class SurvivorDamagedComponent : MonoBehaviour
{
	[SerializeField]
	private float minSoundDelay;
	[SerializeField]
	private float maxSoundDelay;

	private BehaviorDamageHandler handler;
	private AudioClip[] damagedSounds;
	private AudioSource audioSource;
	
	private void Awake()
	{
		// The object must already be registered in GameObjectBehaviorHandlers when Awake runs.
		handler = GamingManager.Instance.GameObjectBehaviorHandlers[gameObject];
		int length = handler.health.DamageSoundArray.Length;
		
		damagedSounds = new AudioClip[length];
		for (int i = 0; i < length; i++)
		{
			damagedSounds[i] = GamingResourceManager.Load<AudioClip>("Audios/" + Localization.Get(handler.health.DamageSoundArray[i]));
		}
		
		// Uses the legacy Component.audio shortcut to this object's AudioSource.
		audioSource = audio;		
	}
	
	private void OnEnable()
	{
        // Started by name so OnDisable can stop it by the same name.
        StartCoroutine("PlayDamagedSound");
	}

	private float DoPlaySound()
	{
		// A clip that is still playing is not interrupted, yet its length is still returned.
		if (!audioSource.isPlaying)
        {
            audioSource.clip = damagedSounds[Random.Range(0, damagedSounds.Length)];
            audioSource.Play();
		}			
		
		return audioSource.clip.length;
	}

	private IEnumerator PlayDamagedSound()
	{
		float delay = 0f;
		
		while(true)
		{
			delay = DoPlaySound();
			// Example: a 1.2 s clip with gap 0.5–1.5 waits 1.7–2.7 s, so the silence after each
			// clip is just the random gap.
			delay += Random.Range(minSoundDelay, maxSoundDelay);
			
			yield return new WaitForSeconds(delay);
		}
	}

	private void OnDisable()
	{
		StopCoroutine("PlayDamagedSound");
	}
}
