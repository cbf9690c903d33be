/*
 * Forces another tutorial module to end and close if it is not done, optionally retrying each
 * update until that succeeds.
 */
using UnityEngine;

public class CloseModule : AbstractTutorial {

	public TutorialModule moduleToClose;
	public bool waitOnInvalid;
	
	private bool Close () {
		if (!moduleToClose.IsDone) {
			if(moduleToClose.isStarted) moduleToClose.OnEnd();
			moduleToClose.CloseModule();
			return true;
		}
		return false;
	}

	public override void OnStart(){		
		// When the module is already done and waitOnInvalid is false, the step ends without
		// touching it.
		if (!Close() && waitOnInvalid) {
			controller.RegisterUpdate(this);
		} else {
			OnEnd();
		}
	}
	
	public override void OnUpdate(){
		if (Close()) {
			OnEnd();
		}
	}
	
	public override void OnEnd(){
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
