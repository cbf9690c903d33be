/*
 * Ends the step on the first enabled game event: start, resume, pause or end (optionally wins
 * only), each limited to one stage id if set, or a switch to the scene with build index onScene.
 * GameController hooks are attached now if one exists and again at each game start through
 * RegisterGameEvent; OnEnd detaches all of them.
 */
using UnityEngine;

public class WaitGame : AbstractTutorial
{
	public bool onStartGame;
	public bool onResumeGame;
	public bool onPauseGame;
	public bool onEndGame;
	public bool winOnly;
	/// <summary>
	/// -1 means any stage here, and no scene condition for onScene.
	/// </summary>
	public int onSpecificLevel = -1;
	public int onScene = -1;

	void CheckLevel()
	{
		// Example: with onSpecificLevel 3 the step ends only when playedStage exists with id 3;
		// with -1 it ends on any stage.
		if (onSpecificLevel < 0 || StageManager.playedStage != null && StageManager.playedStage.id == onSpecificLevel)
		{
			OnEnd();
		}
	}

	void CheckEndGame()
	{
		if (!winOnly || GameController.Instance.isWin)
		{
			CheckLevel();
		}
	}

	void CheckScene(int level)
	{
		if (level == onScene)
		{
			OnEnd();
		}
	}

	void RegisterGameEvent()
	{
		if (onResumeGame)
		{
			GameController.Instance.onGameResume -= CheckLevel;
			GameController.Instance.onGameResume += CheckLevel;
		}
		if (onPauseGame)
		{
			GameController.Instance.onGamePause -= CheckLevel;
			GameController.Instance.onGamePause += CheckLevel;
		}
		if (onEndGame)
		{
			GameController.Instance.onGameEnd -= CheckEndGame;
			GameController.Instance.onGameEnd += CheckEndGame;
		}
	}

	public override void OnStart()
	{
		// With no condition enabled, the step ends at once instead of waiting forever.
		if (!onStartGame && !onResumeGame && !onPauseGame && !onEndGame && onScene < 0)
		{
			OnEnd();
			return;
		}
		// Added before CheckLevel, so at game start the GameController hooks are attached before
		// CheckLevel can end the step.
		ApplicationController.Instance.onStartGame += RegisterGameEvent;
		if (onStartGame)
		{
			ApplicationController.Instance.onStartGame += CheckLevel;
		}

		if (GameController.Instance != null)
		{
			if (onResumeGame)
			{
				GameController.Instance.onGameResume += CheckLevel;
			}
			if (onPauseGame)
			{
				GameController.Instance.onGamePause += CheckLevel;
			}
			if (onEndGame)
			{
				GameController.Instance.onGameEnd += CheckEndGame;
			}
		}

		if (onScene >= 0)
		{
			ApplicationController.Instance.onSceneChanged += CheckScene;
			// Checked at once so a step started inside the target scene ends immediately.
			CheckScene(Application.loadedLevel);
		}
	}

	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
		ApplicationController.Instance.onStartGame -= RegisterGameEvent;
		ApplicationController.Instance.onStartGame -= CheckLevel;
		
		if (GameController.Instance != null)
		{
			GameController.Instance.onGameResume -= CheckLevel;
			GameController.Instance.onGamePause -= CheckLevel;
			GameController.Instance.onGameEnd -= CheckEndGame;
		}

		ApplicationController.Instance.onSceneChanged -= CheckScene;
		base.OnEnd();
	}
}
