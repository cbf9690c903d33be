/*
 * Sets whether the game can be paused, waiting for a GameController to exist if waitIfNotExist is
 * set. With applyOnGameStart, it also re-applies the value on each later game start of that
 * controller.
 */
using UnityEngine;

public class SetPausableState : AbstractTutorial {
	
	public bool pausableState;	
	public bool waitIfNotExist;
	public bool applyOnGameStart;
	
	public override void OnStart(){
		if(GameController.Instance != null){
			GameController.Instance.isPausable = pausableState;
			if(applyOnGameStart){
				GameController.Instance.onGameStart += ()=>{
					GameController.Instance.isPausable = pausableState;
				};
			}
			OnEnd();
			return;
		} else if (waitIfNotExist) {
			controller.RegisterUpdate(this);
		} else {
			OnEnd();
		}
	}

	public override void OnUpdate(){
		if(GameController.Instance != null){
			GameController.Instance.isPausable = pausableState;
			if(applyOnGameStart){
				GameController.Instance.onGameStart += ()=>{
					GameController.Instance.isPausable = pausableState;
				};
			}
			controller.RemoveUpdate(this);
			OnEnd();
		}
	}
}
