/*
 * Spawns zombies in waves drawn from spawnTable. The first wave comes at once, and each later one
 * comes after the wave interval, which rageWaveMultiplier scales at night. Each wave spawns its
 * list at the spawner's position and passes every zombie through the spawn decorators. A wave may
 * add one golden zombie, and subclasses see every zombie through OnZombieSpawned.
 */
using System;
using UnityEngine;

public class BasicZombieSpawner : AbstractZombieSpawner, ISpawnByWave
{
	public static BasicZombieSpawner Instance { get; private set; }
	public static int goldyID;
	public static int goldenChance;

	public WaveList spawnTable;
	public float waveInterval;
	public float rageWaveMultiplier;
	public Action onWaveSpawned;

	public float waveTimer { get; protected set; }
	public int waveCounter { get; protected set; }

	public static void ForceDestroy()
	{
		Instance = null;
	}

	protected override void OnAwake()
	{
		if (Instance == null)
			Instance = this;
		else
			Debug.LogError("More than one instance of " + GetType());
	}

	protected override void OnStart() { }

	protected override void OnUpdate()
	{
		waveTimer += delta;
	}

	protected float currentWaveInterval
	{
		get
		{
			// With waveInterval 10 and rageWaveMultiplier 0.5, night waves come every 5 s. A
			// multiplier of 0 or less keeps 10 s.
			if (rageWaveMultiplier > 0f && DayTimeController.Instance.State == DayState.Night)
				return waveInterval * rageWaveMultiplier;
			return waveInterval;
		}
	}

	protected override void Spawn()
	{
		// A waveCounter of 0 lets the first wave through without waiting.
		if (waveCounter > 0 && waveTimer < currentWaveInterval)
			return;
		WaveData wave = spawnTable.GetWave();
		// No wave can be drawn now: the spawner waits another interval.
		if (wave == null)
		{
			waveTimer = 0f;
			return;
		}
		SpawnWave(wave);
		if (onWaveSpawned != null)
			onWaveSpawned();
	}

	public void SpawnWave(WaveData waveData)
	{
		waveCounter++;
		if (BasicGame.playedStage != null)
			WelleFen.RecordNewWave(BasicGame.playedStage, Zombie.zombies.Count == 0 ? AnalyticsStringValues.WAVE_TRIGGER_NOZOMBIE : AnalyticsStringValues.WAVE_TRIGGER_TIMEOUT, waveTimer, waveCounter);
		waveTimer = 0f;
		if (spawnSound != null && spawnSound.Length > 0)
			Audio2DExtension.PlayOneShot(spawnSound);
		foreach (ZombieSkinPair pair in waveData.spawnList)
		{
			GameObject o = SpawnZombie(pair.zombieId, pair.skinId);
			waveData.RegisterSpawnedObject(o);
		}
		// With goldenChance 5, Range(0, 100) returns 0 to 99, and values below 5 occur in 5 of
		// every 100 waves.
		if (goldenChance > 0 && UnityEngine.Random.Range(0, 100) < goldenChance)
			SpawnZombie(goldyID, -1);
	}

	protected GameObject SpawnZombie(int zombieId, int skinId)
	{
		GameObject o = ZombieManager.GetZombie(zombieId, skinId, transform.position);
		foreach (SpawnDecorator decorator in sd)
			decorator.Decorate(o);
		if (zapEffect != null && zapSource != null)
			GenerateZap(o);
		OnZombieSpawned(o.GetComponent<Zombie>());
		return o;
	}

	protected virtual void OnZombieSpawned(Zombie zombie) { }

	public override void Reset()
	{
		base.Reset();
		waveTimer = 0f;
		waveCounter = 0;
		preventSpawn = false;
	}
}
