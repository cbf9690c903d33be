/*
 * Base singleton for a game session. The first instance to wake becomes Instance, later ones only
 * log an error, and ForceDestroy recycles the player and clears Instance so a new controller can
 * register. Subclasses override the empty StartGame, PauseGame, ResumeGame, EndGame and completion
 * members, and call the protected Invoke methods to raise the matching events.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// INDUNGEON is an alias of Run with the same value, so one switch cannot have case labels for
	/// both.
	/// </summary>
	public enum GameState { Run, Pause, Dead, GameOver, INDUNGEON = Run }

	public static class State { public const GameState Ongoing = GameState.Run; }

	public static GameController Instance { get; private set; }

	public GameState state = GameState.GameOver;
	public GameObject player;
	public bool isWin;
	public bool isPausable = true;
	public DropData forcedReward;

	public event Action onGameStart;
	public event Action onGamePause;
	public event Action onGameResume;
	public event Action onGameEnd;
	public event Action onFinalWave;

	public virtual float completionRatio { get { return 0f; } }
	public virtual string completionString { get { return string.Empty; } }

	protected virtual void Awake()
	{
		if (Instance == null)
			Instance = this;
		else
			Debug.LogError("More than one instance of " + GetType());
	}

	public static void ForceDestroy()
	{
		if (Instance != null && Instance.player != null)
			Instance.player.Recycle();
		Instance = null;
	}

	public virtual void StartGame() { }
	public virtual void PauseGame() { }
	public virtual void ResumeGame() { }
	public virtual void EndGame() { }

	protected void InvokeOnGameStart() { if (onGameStart != null) onGameStart(); }
	protected void InvokeOnGamePause() { if (onGamePause != null) onGamePause(); }
	protected void InvokeOnGameResume() { if (onGameResume != null) onGameResume(); }
	protected void InvokeOnGameEnd() { if (onGameEnd != null) onGameEnd(); }
	protected void InvokeOnFinalWave() { if (onFinalWave != null) onFinalWave(); }
}
