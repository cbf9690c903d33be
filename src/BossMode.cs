/*
 * Runs a boss game mode on top of BasicGame, where progress is read from the shared spawner cast
 * to BossZombieSpawner. Starting the game resets and starts spawning and subscribes to the
 * boss-kill and fever fly, fall and land events; ending the game or destroying the mode
 * unsubscribes them. The final wave begins once the kill ratio reaches 1. A boss kill stops
 * spawning and shields the player, and a fever landing schedules the win.
 */
using UnityEngine;

public class BossMode : BasicGame
{
	public float finalPickUpDuration;

	public override float completionRatio
	{
		get
		{
			// The cast assumes the spawner singleton is a BossZombieSpawner; any other spawner
			// type throws here.
			var spawner = (BossZombieSpawner)BasicZombieSpawner.Instance;
			return spawner.killRatio;
		}
	}

	public override string completionString
	{
		get
		{
			var spawner = (BossZombieSpawner)BasicZombieSpawner.Instance;
			// For example, 7 kills against a crystal value of 20 reads "7/20 souls".
			return spawner.zombieKilledCount + "/" + spawner.bossCrystalValue + " souls";
		}
	}

	protected override void OnRun()
	{
		// The isFinalWave check keeps FinalWave from being called again on each tick while the
		// ratio stays at or above 1.
		if (((BossZombieSpawner)BasicZombieSpawner.Instance).killRatio >= 1 && !isFinalWave)
			FinalWave();
	}

	void OnDestroy()
	{
		BossNotifier.onBossKill -= OnBossKill;

		// FeverManager may already be gone during destruction, so it is null-checked here.
		if (FeverManager.Instance != null)
		{
			FeverManager.Instance.onFly -= OnFly;
			FeverManager.Instance.onFall -= OnFall;
			FeverManager.Instance.onLand -= OnLand;
		}
	}

	void OnBossKill(Zombie boss)
	{
		isPausable = false;

		// Unsubscribing at once means any later boss kill is ignored.
		BossNotifier.onBossKill -= OnBossKill;

		BasicZombieSpawner.Instance.StopSpawn();

		player.AddComponent<Invulnerable>();
		var behavior = player.GetComponent<PlayerBehavior>();
		behavior.Exclude();
		behavior.stat.AddModifier(new StatModifier
		{
			amount = 1,
			stat = StatModifier.Stat.Resistance,
			func = StatModifier.Func.Rep,
			priority = 1
		});
	}

	void OnFly(float time)
	{
		StageDisplayManager.Instance.Hide(time);
	}

	void OnFall(float time)
	{
		StageDisplayManager.Instance.Show(time);
	}

	void OnLand(float time)
	{
		// Win fires after the landing time plus finalPickUpDuration, for example 1.5 + 3 = 4.5
		// seconds after the land event.
		CoroutineHelper.DoAfter(this, time + finalPickUpDuration, Win);
	}

	protected override void OnStartGame()
	{
		BasicZombieSpawner.Instance.Reset();
		BasicZombieSpawner.Instance.StartSpawn();

		// Removing before adding keeps a restarted game from holding the handler twice.
		BossNotifier.onBossKill -= OnBossKill;
		BossNotifier.onBossKill += OnBossKill;

		FeverManager.Instance.onFly += OnFly;
		FeverManager.Instance.onFall += OnFall;
		FeverManager.Instance.onLand += OnLand;
	}

	protected override void OnEndGame()
	{
		BossNotifier.onBossKill -= OnBossKill;

		FeverManager.Instance.onFly -= OnFly;
		FeverManager.Instance.onFall -= OnFall;
		FeverManager.Instance.onLand -= OnLand;
	}
}
