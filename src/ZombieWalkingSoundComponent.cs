/*
 * Plays random walking sounds from the handler's MovingSoundArray while enabled. It works like the
 * damage-sound loop, but waits before the first sound and loads names under "Audios/" without
 * localizing them.
 */
using UnityEngine;
using System.Collections;

public class ZombieWalkingSoundComponent : MonoBehaviour
{
	[SerializeField]
	private
	float minSoundDelay;
	[SerializeField]
	private
	float maxSoundDelay;

	private AudioClip[]	walingAudios;
	private BehaviorDamageHandler handler;
	private AudioSource audioSource;

	private void Awake()
	{
		// Requires the object to be registered before Awake.
		handler = GamingManager.Instance.GameObjectBehaviorHandlers[gameObject];
		int length = handler.move.MovingSoundArray.Length;

		walingAudios = new AudioClip[length];
		for (int i = 0; i < length; i++)
		{
			walingAudios[i] = GamingResourceManager.Load<AudioClip>("Audios/" + handler.move.MovingSoundArray[i]);
		}
		
		audioSource = audio;			
	}

	private void OnEnable()
	{
        StartCoroutine("PlaySound");
	}

	private IEnumerator PlaySound()
	{
        float delay = 0f;

        while (true)
        {
			// On the first pass delay is 0, so only the random gap is waited. After that it holds
			// the last clip length. Example: gap 2–4 s waits 2–4 s first; with a 1 s clip, later
			// waits are 3–5 s.
			delay += Random.Range(minSoundDelay, maxSoundDelay);
			
            yield return new WaitForSeconds(delay);

            delay = DoPlaySound();
        }
	}

	private float DoPlaySound()
	{
		// An already playing clip continues, and its length still sets the next wait.
		if (!audioSource.isPlaying)
        {
			audioSource.clip = walingAudios[Random.Range(0, walingAudios.Length)];
            audioSource.Play();
		}			

		return audioSource.clip.length;
	}

	private void OnDisable()
	{
		StopCoroutine("PlaySound");
	}
}
