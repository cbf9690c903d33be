/*
 * Sets the spawner's delay at game start and, on every update, revives the player out of the Dead
 * state, so the run cannot be lost; the step ends when the game ends.
 */
using UnityEngine;

public class FirstRun : AbstractTutorial {

	public float spawnDelay;
	private System.Action currentTask;

	private void ForceRevive(){
		BasicGame game = (BasicGame)GameController.Instance;
		game.BackToGame();
		game.Revive();
	}
	
	private void EnsureCompletion(){
		GameController.GameState state = GameController.Instance.state;
		if (state == GameController.GameState.Dead) {
			ForceRevive();
		}
	}
	
	private void OnStartGame(){
		// currentTask stays null until a game starts, so updates before then do nothing.
		currentTask = EnsureCompletion;
		BasicZombieSpawner.Instance.spawnDelay = spawnDelay;
		GameController.Instance.onGameEnd += this.OnEnd;
	}

	public override void OnStart(){
		controller.RegisterUpdate(this);
		ApplicationController.Instance.onStartGame += OnStartGame;
	}
	
	public override void OnUpdate(){
		if (currentTask != null) {
			currentTask();
		}
	}
	
	public override void OnEnd(){
		controller.RemoveUpdate(this);
		ApplicationController.Instance.onStartGame -= OnStartGame;
		GameController.Instance.onGameEnd -= this.OnEnd;
		base.OnEnd();
	}
}
