/*
 * During a game, polls each update for a boss. Once one exists, it blocks input, waits delay
 * seconds, then pauses time and shows two labelled blockers over the boss in turn, and destroying
 * the second ends the step. Update registration follows the game's start and end events.
 */
using UnityEngine;

public class BossTutorial : AbstractTutorial {

	public GameObject dynamicBlocker;
	public float delay;
	public string blockLabel1;
	public string blockLabel2;
	
	private bool stoppedBySelf;

	private void OnGameStart(){
		controller.RegisterUpdate(this);
	}
	
	private void OnGameEnd(){
		controller.RemoveUpdate(this);
	}
	
	private void Block1(){
		// Input was blocked in OnUpdate while waiting for the delay; it is released here, once
		// the blocker is on screen or the boss is gone.
		if (BossNotifier.BossInstance == null) {
			UIController.Instance.UnblockInput();
			return;
		}
		Time.timeScale = 0;
		UIController.Instance.UnblockInput();
		GameObject blocker = UIController.Instance.Show(dynamicBlocker, BossNotifier.BossInstance.gameObject, Localization.Get(blockLabel1));
		ObjectNotifier notifier = blocker.AddComponent<ObjectNotifier>();
		notifier.onDestroyDelegate = Block2;
	}
	
	private void Block2(){
		Time.timeScale = 0;
		GameObject blocker = UIController.Instance.Show(dynamicBlocker, BossNotifier.BossInstance.gameObject, Localization.Get(blockLabel2));
		ObjectNotifier notifier = blocker.AddComponent<ObjectNotifier>();
		notifier.onDestroyDelegate = this.OnEnd;
		stoppedBySelf = true;
	}

	public override void OnStart(){
		ApplicationController.Instance.onStartGame += OnGameStart;
		ApplicationController.Instance.onEndGame += OnGameEnd;
	}
	
	public override void OnUpdate(){
		// Update registration is dropped in the same frame, so the delayed Block1 is scheduled
		// once.
		if (BossNotifier.BossInstance != null) {
			Coroutiner.WaitAndDo(delay, Block1);
			UIController.Instance.BlockInput();
			controller.RemoveUpdate(this);
		}
	}
	
	public override void OnEnd(){
		// stoppedBySelf is set only in Block2, so time is not restarted when the step ends before
		// the second blocker appears.
		if (stoppedBySelf) Time.timeScale = 1;
		ApplicationController.Instance.onStartGame -= OnGameStart;
		ApplicationController.Instance.onEndGame -= OnGameEnd;
		base.OnEnd();
	}
}
