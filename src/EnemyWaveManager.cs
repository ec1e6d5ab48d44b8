using System;
using UnityEngine;

/// <summary>
/// Raises DoEnemyWave for each wave while the round is played: wave 0 after firstWaveDelay seconds
/// of play, then one every waveInterval seconds up to waveCount waves. On an infinity stage (or
/// with repeatWaves) the waves start over after the last. Paused or frozen play stops the clock.
/// </summary>
public class EnemyWaveManager : MonoBehaviour
{
	public static event Action<int> DoEnemyWave;

	public int waveCount = 3;
	public float firstWaveDelay = 0f;
	public float waveInterval = 30f;
	public bool repeatWaves;

	float playedTime;
	float nextWaveTime;

	/// <summary>How many waves have been raised.</summary>
	public int WavesRaised { get; private set; }

	public bool AllWavesRaised
	{
		get { return WavesRaised >= waveCount; }
	}

	void Awake()
	{
		nextWaveTime = firstWaveDelay;
	}

	void Update()
	{
		var gm = GamingManager.Instance;
		if (gm == null || !gm.IsPlaying || waveCount <= 0)
		{
			return;
		}
		bool repeat = repeatWaves || gm.victoryType == GameVictoryType.Infinity;
		if (AllWavesRaised && !repeat)
		{
			return;
		}

		playedTime += Time.deltaTime;
		if (playedTime >= nextWaveTime)
		{
			int wave = WavesRaised % waveCount;
			WavesRaised++;
			nextWaveTime += waveInterval;
			RaiseWave(wave);
		}
	}

	public static void RaiseWave(int waveIndex)
	{
		if (DoEnemyWave == null)
		{
			return;
		}
		// A listener whose object was destroyed is dropped instead of told.
		foreach (Action<int> listener in DoEnemyWave.GetInvocationList())
		{
			if (listener.Target is UnityEngine.Object && (UnityEngine.Object)listener.Target == null)
			{
				DoEnemyWave -= listener;
			}
			else
			{
				listener(waveIndex);
			}
		}
	}
}
