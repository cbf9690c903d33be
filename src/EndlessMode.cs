using UnityEngine;

/// <summary>
/// Endless mode: each fever fall moves on to a new stage, and that stage picks the boss and the
/// number of souls needed for it.
/// </summary>
public class EndlessMode : BasicGame
{
	/// <summary>
	/// Indexed by the current stage id, so it needs at least as many entries as there are stages;
	/// bossIDs has the same rule.
	/// </summary>
	public int[] crystalValues;

	public int[] bossIDs;

	public int levelCounter { get; private set; }

	public override float completionRatio
	{
		get
		{
			return ((BossZombieSpawner)BasicZombieSpawner.Instance).killRatio;
		}
	}

	public override string completionString
	{
		get
		{
			BossZombieSpawner bossZombieSpawner = (BossZombieSpawner)BasicZombieSpawner.Instance;
			return bossZombieSpawner.zombieKilledCount + "/" + bossZombieSpawner.bossCrystalValue + " souls";
		}
	}

	private void Start()
	{
		levelCounter = 0;
		UpdateStage(0f, false);
		UpdateBosses();
	}

	private void OnFly(float time)
	{
		StageDisplayManager.Instance.Hide(time);
	}

	/// <summary>
	/// The value stored is the level number before the increment, so the saved best stage trails
	/// the level just reached by one.
	/// </summary>
	private void OnFall(float time)
	{
		int reachedLevel = levelCounter++;
		SecureInt bestStage = SecurePrefs.GetInt("maxEndlessStage", 0);
		SecurePrefs.SetInt("maxEndlessStage", Mathf.Max(reachedLevel, bestStage));
		UpdateStage(time, true);
		UpdateBosses();
	}

	private void UpdateStage(float time, bool showLevelName)
	{
		SecureInt bestStage = SecurePrefs.GetInt("maxEndlessStage", 0);
		// A stage beyond the best one saved is shown in order while it exists; otherwise a random
		// stage from 0 up to the best saved, at most the last stage, is shown, both ends included.
		// With a best of 3 that is one of 0 to 3.
		if (levelCounter > bestStage && levelCounter < StageDisplayManager.Instance.stages.Length)
		{
			StageDisplayManager.Instance.Show(time, levelCounter, showLevelName);
		}
		else
		{
			int stageId = Random.Range(0, Mathf.Min(bestStage + 1, StageDisplayManager.Instance.stages.Length));
			StageDisplayManager.Instance.Show(time, stageId, showLevelName);
		}
	}

	/// <summary>
	/// Must run after UpdateStage so that currentStageId is the stage just shown.
	/// </summary>
	private void UpdateBosses()
	{
		int currentStageId = StageDisplayManager.Instance.currentStageId;
		((BossZombieSpawner)BasicZombieSpawner.Instance).bossCrystalValue = crystalValues[currentStageId];
		((BossZombieSpawner)BasicZombieSpawner.Instance).bossID = bossIDs[currentStageId];
	}

	protected override void OnStartGame()
	{
		BasicZombieSpawner.Instance.Reset();
		BasicZombieSpawner.Instance.StartSpawn();
		FeverManager.Instance.onFly += OnFly;
		FeverManager.Instance.onFall += OnFall;
	}

	protected override void OnEndGame()
	{
		FeverManager.Instance.onFly -= OnFly;
		FeverManager.Instance.onFall -= OnFall;
	}
}
