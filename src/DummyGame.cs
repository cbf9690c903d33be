/*
 * Runs a trial round with a borrowed hero, following the wave rules of NormalMode. StartGame calls
 * PreparePlayer(true), which spawns or reuses the trial character, applies the trial skin, revives
 * the player, installs controls and hides two special-power buttons. OnPlayerDeath and EndGame
 * each remove the death handler that PreparePlayer adds. Death slows time, opens the BeforeEnd
 * menu and calls Lose later. PauseGame and ResumeGame act only from Run and Pause states. EndGame
 * clears pickups and the trial selection, then opens the Character menu.
 */
using UnityEngine;

public class DummyGame : NormalMode
{
	protected override PlayerBehavior PreparePlayer(bool resetAll)
	{
		PlayerBehavior playerBehavior = null;
		// CharacterManager must hold a trial character and skin before a start; their fields are
		// read without null checks.
		PlayerCharacter trialCharacter = CharacterManager.trialCharacter;
		PlayerSkin trialSkin = CharacterManager.trialSkin;
		if (resetAll)
		{
			if (player != null)
			{
				playerBehavior = player.GetComponent<PlayerBehavior>();
				// A player already on scene is reused only when it is the trial character; any
				// other hero goes back to the pool so a fresh trial character is spawned below.
				if (playerBehavior.pcData.id != trialCharacter.id)
				{
					ObjectPoolExtensions.Recycle(player);
					player = null;
				}
			}
			if (player == null)
			{
				player = trialCharacter.Spawn();
				playerBehavior = player.GetComponent<PlayerBehavior>();
			}
			// The trial choice is saved as the used character only when that character is already
			// bought.
			if (trialCharacter.boughtStatus)
			{
				PlayerDataManager.Instance.SaveUsedCharacter(trialCharacter.id, trialSkin.id);
			}
			playerBehavior.SetUpgrade(20);
		}
		else
		{
			// Without a full reset a player object must already exist.
			playerBehavior = player.GetComponent<PlayerBehavior>();
		}
		// The handler is added on every call, so each PreparePlayer needs a matching removal in
		// OnPlayerDeath or EndGame.
		playerBehavior.OnPlayerDeath += OnPlayerDeath;
		playerBehavior.SetSkin(trialSkin);
		if (resetAll)
		{
			playerBehavior.powerSkill.Reset();
		}
		// Every Revivable component on the player is revived, not only the first.
		Component[] components = player.GetComponents(typeof(Revivable));
		foreach (Revivable revivable in components)
		{
			revivable.Revive();
		}
		InstallControl();
		// The Zeus and Poseidon buttons are hidden after controls are installed; ResumeGame hides
		// them again after reinstalling controls.
		VButtonControlGUI controlGui = UIController.Instance.GetComponentInChildren<VButtonControlGUI>();
		Transform common = controlGui.transform.Find("Common");
		common.Find("ZeusBtn").gameObject.SetActive(false);
		common.Find("PoseidonBtn").gameObject.SetActive(false);
		spawnSound.PlayOneShot(false);
		// The effect keeps its prefab's y and z but moves to the player's x.
		GameObject effect = ObjectPoolExtensions.Spawn(spawnEffect, spawnEffect.transform.position, spawnEffect.transform.rotation);
		Vector3 position = effect.transform.position;
		Vector3 playerPosition = player.transform.position;
		position.x = playerPosition.x;
		effect.transform.position = position;
		return playerBehavior;
	}

	protected override void OnPlayerDeath()
	{
		PlayerBehavior playerBehavior = player.GetComponent<PlayerBehavior>();
		// The handler is removed first so a second death event does not run this path again.
		playerBehavior.OnPlayerDeath -= OnPlayerDeath;
		UninstallControl();
		UninstallRecorder();
		BasicZombieSpawner.Instance.StopSpawn();
		Audio2D.Instance.PauseBGM();
		// The body is thrown upward at 40 with a random sideways push between -40 and 40.
		playerBehavior.motion.Throw(new Vector2(Random.Range(-40f, 40f), 40f));
		Time.timeScale = 0.5f;
		UIController.Instance.GoTo(new MenuState
		{
			menuGroup = ResourceManager.Load<MenuGroup>(ApplicationController.Instance.mainMenuGroup),
			menuName = "BeforeEnd",
			sceneName = Application.loadedLevelName,
			appState = ApplicationController.AppState.InGame
		}, false, new object[0]);
		// The time scale goes back to 1 just before Lose runs, 2.5 seconds later by
		// CoroutineHelper's timing.
		CoroutineHelper.DoAfter(this, 2.5f, delegate
		{
			Time.timeScale = 1f;
			Lose();
		});
		InvokeOnGamePause();
	}

	public override void StartGame()
	{
		isWin = false;
		isFinalWave = false;
		PlayerBehavior playerBehavior = PreparePlayer(true);
		// Each object tagged FollowPlayer follows the new player; those with yAxis set stop
		// tracking y and lose their offset after followDelay.
		foreach (GameObject follower in GameObject.FindGameObjectsWithTag("FollowPlayer"))
		{
			Follow follow = follower.GetComponent<Follow>();
			follow.target = player;
			if (follow.yAxis)
			{
				CoroutineHelper.DoAfter(this, followDelay, delegate
				{
					follow.yAxis = false;
					follow.offset = Vector2.zero;
				});
			}
		}
		// Zombies are put to sleep before the state becomes Run.
		Zombie.SleepAll();
		state = GameController.GameState.Run;
		OnStartGame();
		RecordMonitor.Instance.ResetRecord(playerBehavior.pcData.id);
		StageDisplayManager.Instance.ShowLevelName(null);
		Audio2D.Instance.PlayBGM(1);
		InvokeOnGameStart();
	}

	public override void ResumeGame()
	{
		// A resume outside Pause does nothing.
		if (state == GameController.GameState.Pause)
		{
			InstallControl();
			VButtonControlGUI controlGui = UIController.Instance.GetComponentInChildren<VButtonControlGUI>();
			Transform common = controlGui.transform.Find("Common");
			common.Find("ZeusBtn").gameObject.SetActive(false);
			common.Find("PoseidonBtn").gameObject.SetActive(false);
			UIController.Instance.GoTo(new MenuState
			{
				menuGroup = ResourceManager.Load<MenuGroup>(ApplicationController.Instance.mainMenuGroup),
				menuName = "InGameMenu",
				sceneName = Application.loadedLevelName,
				appState = ApplicationController.AppState.InGame
			}, false, new object[0]);
			Time.timeScale = 1f;
			state = GameController.GameState.Run;
			FPS.StartAverage();
			InvokeOnGameResume();
		}
	}

	public override void PauseGame()
	{
		// A pause outside Run does nothing; time is frozen by a time scale of 0.
		if (state == GameController.GameState.Run)
		{
			state = GameController.GameState.Pause;
			Time.timeScale = 0f;
			UninstallControl();
			UIController.Instance.GoTo(new MenuState
			{
				menuGroup = ResourceManager.Load<MenuGroup>(ApplicationController.Instance.pauseMenuGroup),
				menuName = "PauseMenu",
				sceneName = Application.loadedLevelName,
				appState = ApplicationController.AppState.InGame
			}, false, new object[0]);
			FPS.StopAverage();
			InvokeOnGamePause();
		}
	}

	public override void EndGame()
	{
		// When the state is already Dead, time scale, handler, controls, recorder and spawner are
		// left untouched; the remaining steps run in every state.
		if (state != GameController.GameState.Dead)
		{
			Time.timeScale = 1f;
			player.GetComponent<PlayerBehavior>().OnPlayerDeath -= OnPlayerDeath;
			UninstallControl();
			UninstallRecorder();
			BasicZombieSpawner.Instance.StopSpawn();
		}
		OnEndGame();
		state = GameController.GameState.GameOver;
		Zombie.SleepAll();
		PickUp[] pickUps = Object.FindObjectsOfType<PickUp>();
		foreach (PickUp pickUp in pickUps)
		{
			ObjectPoolExtensions.Recycle(pickUp.gameObject);
		}
		PlayerBehavior playerBehavior = player.GetComponent<PlayerBehavior>();
		playerBehavior.Exclude();
		InvokeOnGameEnd();
		UIController.Instance.GoTo(new MenuState
		{
			menuGroup = ResourceManager.Load<MenuGroup>(ApplicationController.Instance.mainMenuGroup),
			menuName = string.Empty,
			sceneName = Application.loadedLevelName,
			appState = ApplicationController.AppState.InGame
		}, false, new object[0]);
		UIController.Instance.ClearStates();
		// The trial ends here: the next stage is played with the player's own hero.
		CharacterManager.trialCharacter = null;
		ApplicationController.Instance.GoToMenu("Character");
	}
}
