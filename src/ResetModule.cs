/*
 * Resets a finished, not-running module and starts it again, optionally retrying each update until
 * the module qualifies.
 */
using UnityEngine;

public class ResetModule : AbstractTutorial {

	public TutorialModule moduleToReset;
	public bool waitOnInvalid;
	
	private bool Reset () {
		// A module that is still running or not yet done is left alone.
		if (!moduleToReset.isStarted && moduleToReset.IsDone) {
			moduleToReset.ResetModule();
			controller.StartTutorial(moduleToReset);
			return true;
		}
		return false;
	}

	public override void OnStart(){		
		if (!Reset() && waitOnInvalid) {
			controller.RegisterUpdate(this);
		} else {
			OnEnd();
		}
	}
	
	public override void OnUpdate(){
		if (Reset()) {
			OnEnd();
		}
	}
	
	public override void OnEnd(){
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
