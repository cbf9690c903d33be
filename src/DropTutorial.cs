/*
 * At each game start, forces the reward for the played stage from newTable. The step ends after a
 * game on endOnStageId finishes, and a win is required unless winOnly is false.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropTutorial : AbstractTutorial {

	public Dictionary<int, DropData> newTable;
	public int endOnStageId;
	public bool winOnly = true;

	private void OnStartGame(){
		if (StageManager.playedStage != null) {
			// Dictionary keys are unique, so at most one entry matches the played stage.
			foreach (KeyValuePair<int, DropData> entry in newTable) {
				if (entry.Key == StageManager.playedStage.id) {
					GameController.Instance.forcedReward = entry.Value;
				}
			}
			
			// Subscribed per game and removed in OnEndGame, so the handler runs once per game.
			GameController.Instance.onGameEnd += OnEndGame;
		}
	}
	
	private void OnEndGame(){
		GameController.Instance.onGameEnd -= OnEndGame;
		if (StageManager.playedStage.id == endOnStageId) {
			if (!winOnly || GameController.Instance.isWin) {
				OnEnd();
			}
		}
	}

	public override void OnStart(){
		ApplicationController.Instance.onStartGame += OnStartGame;
	}
	
	public override void OnUpdate(){
	}
	
	public override void OnEnd(){
		ApplicationController.Instance.onStartGame -= OnStartGame;
		base.OnEnd();
	}
}
