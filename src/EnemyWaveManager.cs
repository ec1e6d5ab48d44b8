using System;
using UnityEngine;

/// <summary>
/// Raises DoEnemyWave for each wave while the round is played: wave 0 at once, then one every
/// waveInterval seconds of play up to waveCount waves. On an infinity stage the waves start over
/// after the last. Paused or frozen play stops the clock.
/// </summary>
public class EnemyWaveManager : MonoBehaviour
{
	public static event Action<int> DoEnemyWave;

	public int waveCount = 3;
	public float waveInterval = 30f;

	float playedTime;
	float nextWaveTime;

	/// <summary>How many waves have been raised.</summary>
	public int WavesRaised { get; private set; }

	public bool AllWavesRaised
	{
		get { return WavesRaised >= waveCount; }
	}

	void Update()
	{
		var gm = GamingManager.Instance;
		if (gm == null || !gm.IsPlaying || waveCount <= 0)
		{
			return;
		}
		if (AllWavesRaised && gm.victoryType != GameVictoryType.Infinity)
		{
			return;
		}

		playedTime += Time.deltaTime;
		if (playedTime >= nextWaveTime)
		{
			int wave = WavesRaised % waveCount;
			WavesRaised++;
			nextWaveTime += waveInterval;
			DoEnemyWave = GamingManager.Raise(DoEnemyWave, wave);
		}
	}
}
