/*
 * Counts spawned waves up to maxWaveCount, then spawns one final wave and wins once it is cleared
 * while the player lives. OnWaveSpawned counts waves and stops the spawner at the limit. OnRun
 * starts the final wave after waveInterval of unscaled time, or earlier when no zombies remain.
 */
using UnityEngine;

public class NormalMode : BasicGame
{
	protected int waveCount;

	protected float lastSpawn;

	protected bool finalWaveSpawned;

	public int maxWaveCount;

	public WaveList finalWave;

	public override float completionRatio
	{
		get
		{
			// Three of ten waves give 0.3; the result is clamped to 0 to 1.
			return Mathf.Clamp01((float)waveCount / (float)maxWaveCount);
		}
	}

	public override string completionString
	{
		get
		{
			return waveCount + "/" + maxWaveCount + " waves";
		}
	}

	protected bool needToSpawn
	{
		get
		{
			return waveCount < maxWaveCount;
		}
	}

	protected override void OnRun()
	{
		if (!needToSpawn && !isWin)
		{
			if (!isFinalWave)
			{
				// Unscaled time, so time scale changes do not stretch the wait.
				float sinceLastSpawn = Time.unscaledTime - lastSpawn;
				if (sinceLastSpawn >= BasicZombieSpawner.Instance.waveInterval || Zombie.zombies.Count == 0)
				{
					FinalWave(SpawnFinalWave);
				}
			}
			else if (finalWaveSpawned && Zombie.zombies.Count == 0)
			{
				PlayerBehavior playerBehavior = player.GetComponent<PlayerBehavior>();
				if (!playerBehavior.target.IsDead)
				{
					Win();
				}
			}
		}
	}

	private void OnWaveSpawned()
	{
		waveCount++;
		lastSpawn = Time.unscaledTime;
		if (!needToSpawn)
		{
			BasicZombieSpawner.Instance.StopSpawn();
		}
	}

	protected override void OnRevive()
	{
		// The spawner restarts after a revive only while waves remain.
		if (needToSpawn)
		{
			BasicZombieSpawner.Instance.StartSpawn();
		}
	}

	protected override void OnStartGame()
	{
		waveCount = 0;
		finalWaveSpawned = false;
		BasicZombieSpawner.Instance.Reset();
		BasicZombieSpawner.Instance.StartSpawn();
		BasicZombieSpawner.Instance.onWaveSpawned += OnWaveSpawned;
	}

	protected override void OnEndGame()
	{
		BasicZombieSpawner.Instance.onWaveSpawned -= OnWaveSpawned;
	}

	protected void SpawnFinalWave()
	{
		WaveData wave = finalWave.GetWave();
		if (wave != null)
			BasicZombieSpawner.Instance.SpawnWave(wave);
		// The flag is set even when GetWave returns null, so the win check can still pass.
		finalWaveSpawned = true;
	}
}
