/*
 * Runs one round of play. StartGame readies the player, the followers, the records and the music,
 * then sets the state to Run; Update calls OnRun every frame while running. On death the controls
 * and the spawner stop, and a positive reviveDuration starts a countdown that ends in Lose unless
 * a revive brings play back to Run. Win and Lose both pass through Finish to EndGame, and the
 * GameOver state guards EndGame so a round ends only once.
 */
using System;
using UnityEngine;

public class BasicGame : GameController, RevivableGame
{
	public float followDelay;
	public float freeReviveChance;
	public float reviveDuration;
	public float warningDuration;
	public GameObject spawnEffect;
	public AudioClip spawnSound;
	public GameObject warning;
	public AudioClip warningSound;
	public GameObject winDialog;
	public GameObject loseDialog;
	public AudioClip winJingle;
	public AudioClip loseJingle;
	public bool isFinalWave;

	/// <summary>
	/// Counts paid or forced revives this round. ForceRevive raises it, and UseHadesRevive passes
	/// it to BlessingManager.UseHades.
	/// </summary>
	private int _reviveCounter;
	/// <summary>
	/// Seconds left to revive after a death; it is zero when no countdown runs.
	/// </summary>
	private float _reviveTime;
	private bool _freeRevive;
	private ControlScheme _control;
	/// <summary>
	/// Whether the played stage was the latest stage when the round started; it is sent with the
	/// stage-finish record.
	/// </summary>
	private bool _isLatest;

	// The story or event stage being played (none in the other scenes, such as the endless one).
	public static Stage playedStage { get { return Application.loadedLevelName.Equals("MainScene") ? StageManager.playedStage : null; } }

	public SecureInt reviveCounter { get { return _reviveCounter; } }
	public float reviveTime { get { return _reviveTime; } }
	public float reviveMaxTime { get { return reviveDuration; } }
	public bool freeReviveAvailable { get { return _freeRevive; } }

	protected virtual void Update()
	{
		if (state == GameState.Run)
		{
			OnRun();
		}
		else if (state == GameState.Dead && _reviveTime > 0f)
		{
			// The countdown runs only while dead with time left. For example, with reviveDuration
			// 5, Lose is called 5 s after the death unless Revive clears the timer first.
			_reviveTime -= Time.deltaTime;
			if (_reviveTime <= 0f)
				Lose();
		}
	}

	protected virtual void OnRun() { }
	protected virtual void OnStartGame() { }
	protected virtual void OnEndGame() { }
	// The spawner, stopped at the death, starts again (NormalMode only while waves remain).
	protected virtual void OnRevive()
	{
		BasicZombieSpawner.Instance.StartSpawn();
	}

	protected static MenuState InGameState(string menuName, bool pause = false)
	{
		return new MenuState
		{
			menuGroup = ResourceManager.Load<MenuGroup>(pause ? ApplicationController.Instance.pauseMenuGroup : ApplicationController.Instance.mainMenuGroup),
			menuName = menuName,
			sceneName = Application.loadedLevelName,
			appState = ApplicationController.AppState.InGame
		};
	}

	protected virtual PlayerBehavior PreparePlayer(bool resetAll)
	{
		Stage stage = StageManager.playedStage;
		// A stage with reqChar of 0 or more forces that character. With no stage, or a negative
		// reqChar, the selected character plays.
		PlayerCharacter pc = stage != null && stage.reqChar >= 0 ? CharacterManager.GetCharacter(stage.reqChar) : CharacterManager.selectedCharacter;
		PlayerBehavior playerBehavior = player != null ? player.GetComponent<PlayerBehavior>() : null;
		if (resetAll)
		{
			// On a full reset, a player object of a different character goes back to the pool and
			// a new one is spawned for pc. An object of the same character is reused.
			if (playerBehavior != null && playerBehavior.pcData.id != pc.id)
			{
				ObjectPoolExtensions.Recycle(player);
				player = null;
			}
			if (player == null)
			{
				player = pc.Spawn();
				playerBehavior = player.GetComponent<PlayerBehavior>();
			}
			playerBehavior.SetUpgrade();
		}
		// Removing the handler before adding it keeps exactly one OnPlayerDeath handler, even when
		// PreparePlayer runs again on the same player.
		playerBehavior.OnPlayerDeath -= OnPlayerDeath;
		playerBehavior.OnPlayerDeath += OnPlayerDeath;
		// The selected skin is applied only when the playing character is the selected one, not
		// when it is a stage's required character.
		if (pc == CharacterManager.selectedCharacter)
			playerBehavior.SetSkin(CharacterManager.selectedSkin);
		if (resetAll)
			playerBehavior.powerSkill.Reset();
		// Every component implementing Revivable is revived, as Revive also does after a death.
		foreach (Revivable revivable in player.GetComponents(typeof(Revivable)))
			revivable.Revive();
		InstallControl();
		if (spawnSound)
			spawnSound.PlayOneShot(false);
		if (spawnEffect)
		{
			GameObject effect = ObjectPoolExtensions.Spawn(spawnEffect, spawnEffect.transform.position, spawnEffect.transform.rotation);
			Vector3 position = effect.transform.position;
			// The effect keeps its prefab's height and depth but moves to the player's x.
			position.x = player.transform.position.x;
			effect.transform.position = position;
		}
		return playerBehavior;
	}

	public override void StartGame()
	{
		isWin = false;
		isFinalWave = false;
		isPausable = true;
		_reviveCounter = 0;
		_reviveTime = 0f;
		// With freeReviveChance 0.25, Random.value falls below it in about one round in four, and
		// that round gets one free revive.
		_freeRevive = UnityEngine.Random.value < freeReviveChance;
		PlayerBehavior playerBehavior = PreparePlayer(true);
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("FollowPlayer"))
		{
			Follow follow = item.GetComponent<Follow>();
			follow.target = player;
			// Followers with yAxis set follow vertically only for followDelay seconds. After that,
			// yAxis is cleared and the offset is reset to zero.
			if (follow.yAxis)
			{
				CoroutineHelper.DoAfter(this, followDelay, delegate
				{
					follow.yAxis = false;
					follow.offset = Vector2.zero;
				});
			}
		}
		Zombie.SleepAll();
		state = GameState.Run;
		OnStartGame();
		RecordMonitor.Instance.ResetRecord(playerBehavior.pcData.id);
		RecordMonitor.Instance.StartRecord();
		BlessingManager.Instance.Reset();
		StageDisplayManager.Instance.ShowLevelName(null);
		Audio2D.Instance.PlayBGM(1);
		InvokeOnGameStart();
		// This is taken at start, before any UnlockNext that Win performs.
		_isLatest = playedStage != null && playedStage == StageManager.latestStage;
		if (playedStage != null)
			WelleFen.RecordStageStart(playedStage);
	}

	public override void PauseGame()
	{
		if (state == GameState.Run && isPausable)
		{
			state = GameState.Pause;
			// A time scale of 0 stops everything driven by Time.deltaTime, such as combo decay and
			// the day-night timer.
			Time.timeScale = 0f;
			UninstallControl();
			UIController.Instance.GoTo(InGameState("PauseMenu", true), false, new object[0]);
			FPS.StopAverage();
			InvokeOnGamePause();
		}
	}

	public override void ResumeGame()
	{
		if (state == GameState.Pause)
		{
			InstallControl();
			UIController.Instance.GoTo(InGameState("InGameMenu"), false, new object[0]);
			Time.timeScale = 1f;
			state = GameState.Run;
			FPS.StartAverage();
			InvokeOnGameResume();
		}
	}

	protected virtual void OnPlayerDeath()
	{
		// The handler is removed at death and added back in Revive, so each death fires it once.
		player.GetComponent<PlayerBehavior>().OnPlayerDeath -= OnPlayerDeath;
		state = GameState.Dead;
		UninstallControl();
		BasicZombieSpawner.Instance.StopSpawn();
		InvokeOnGamePause();
		// With a reviveDuration of 0 or less, no revive is offered and the round is lost at once.
		if (reviveDuration > 0f)
		{
			_reviveTime = reviveDuration;
			UIController.Instance.GoTo(InGameState("BeforeEnd"), false, new object[0]);
		}
		else
		{
			Lose();
		}
	}

	public void BackToGame()
	{
		Time.timeScale = 1f;
		UIController.Instance.GoTo(InGameState("InGameMenu"), false, new object[0]);
	}

	public void Revive()
	{
		if (state != GameState.Dead)
			return;
		// Revive acts only from Dead. Clearing _reviveTime keeps the Update countdown from calling
		// Lose.
		_reviveTime = 0f;
		PlayerBehavior playerBehavior = player.GetComponent<PlayerBehavior>();
		foreach (Revivable revivable in player.GetComponents(typeof(Revivable)))
			revivable.Revive();
		playerBehavior.PlayAnimation("idle");
		playerBehavior.OnPlayerDeath += OnPlayerDeath;
		player.AddComponent<Invulnerable>().duration = 3f;
		state = GameState.Run;
		InstallControl();
		RecordMonitor.RecordRevive();
		OnRevive();
		InvokeOnGameResume();
	}

	public void UseFreeRevive()
	{
		// The free revive works once per round, because the flag is cleared before reviving.
		if (_freeRevive && state == GameState.Dead)
		{
			_freeRevive = false;
			BackToGame();
			Revive();
		}
	}

	public void UseHadesRevive()
	{
		// ForceRevive follows only when BlessingManager.UseHades accepts the current revive count.
		if (state == GameState.Dead && BlessingManager.Instance.UseHades(_reviveCounter))
			ForceRevive();
	}

	public void ForceRevive()
	{
		_reviveCounter++;
		BackToGame();
		Revive();
	}

	public void FinalWave(Action spawn)
	{
		// Only the first call in a round acts; StartGame clears isFinalWave.
		if (isFinalWave)
			return;
		isFinalWave = true;
		if (warningSound)
			warningSound.PlayOneShot(false);
		GameObject shown = warning ? UIController.Instance.Show(warning) : null;
		if (forcedReward != null)
		{
			DropManager.Instance.GetDrop(forcedReward, player.transform.position + Vector3.up);
			forcedReward = null;
		}
		InvokeOnFinalWave();
		// After warningDuration, the warning is recycled and spawn runs, unless the round ended in
		// the meantime.
		CoroutineHelper.DoAfter(this, warningDuration, delegate
		{
			if (shown != null)
				shown.Recycle();
			if (spawn != null && state != GameState.GameOver)
				spawn();
		});
	}

	public void FinalWave()
	{
		FinalWave(null);
	}

	public void Win()
	{
		if (state == GameState.GameOver)
			return;
		isWin = true;
		if (winJingle)
			winJingle.PlayOneShot(false);
		if (playedStage != null)
			playedStage.UnlockNext();
		Finish();
	}

	public void Lose()
	{
		if (state == GameState.GameOver)
			return;
		isWin = false;
		if (loseJingle)
			loseJingle.PlayOneShot(false);
		Finish();
	}

	private void Finish()
	{
		// When the app is in game, the end goes through ApplicationController.EndGame; otherwise
		// it goes straight to EndGame.
		if (ApplicationController.Instance.state == ApplicationController.AppState.InGame)
			ApplicationController.Instance.EndGame();
		else
			EndGame();
	}

	public override void EndGame()
	{
		// This guard makes every call after the round ends do nothing.
		if (state == GameState.GameOver)
			return;
		PlayerBehavior playerBehavior = player.GetComponent<PlayerBehavior>();
		playerBehavior.OnPlayerDeath -= OnPlayerDeath;
		Time.timeScale = 1f;
		UninstallControl();
		UninstallRecorder();
		BasicZombieSpawner.Instance.StopSpawn();
		OnEndGame();
		if (playedStage != null)
		{
			PlayerCharacter pc = playerBehavior.pcData;
			RelicInventorySlot slot1 = RelicManager.GetEquipped(pc, 0), slot2 = RelicManager.GetEquipped(pc, 1);
			// Empty relic slots are reported with star 1.
			WelleFen.RecordStageFinish(playedStage, isWin, _isLatest, (int)RecordMonitor.record.playTime, pc,
				RelicManager.GetRelic(slot1), slot1 != null ? slot1.star : 1, RelicManager.GetRelic(slot2), slot2 != null ? slot2.star : 1);
		}
		state = GameState.GameOver;
		MissionManager.Instance.Save();
		Zombie.SleepAll();
		foreach (PickUp pickUp in UnityEngine.Object.FindObjectsOfType<PickUp>())
			ObjectPoolExtensions.Recycle(pickUp.gameObject);
		// Exclude moves the player to the Empty layer. DefaultBehavior.Include restores the layer
		// when the object is enabled again.
		playerBehavior.Exclude();
		InvokeOnGameEnd();
		UIController.Instance.GoTo(InGameState("GameOverMenu"), false, new object[0]);
		GameObject dialog = isWin ? winDialog : loseDialog;
		if (dialog != null)
			UIController.Instance.Show(dialog).GetComponent<GameOverDialog>().ShowResult(null);
	}

	public void HideCommonControl()
	{
		PlayerControl control = player.GetComponent<PlayerControl>();
		control.gui.transform.Find("Common").gameObject.SetActive(false);
	}

	public void InstallControl()
	{
		// Install and uninstall pair up through _control. A second install is ignored while one is
		// active, and uninstall clears it.
		if (_control != null)
			return;
		_control = ControlScheme.GetControl();
		_control.Install(player);
	}

	public void UninstallControl()
	{
		if (_control == null)
			return;
		_control.UnInstall(player);
		_control = null;
	}

	public void UninstallRecorder()
	{
		if (RecordMonitor.Instance.isRecording)
			RecordMonitor.Instance.StopRecord();
	}
}
