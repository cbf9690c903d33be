/*
 * Picks the unfinished manual module for the current control scheme ("Touch" or "Button"), pauses
 * time and runs it, then ends once that module stops.
 */
using UnityEngine;

public class ControlTutorial : AbstractTutorial {
	
	public TutorialModule touchManualModule;
	public TutorialModule vButtonModule;
	
	private TutorialModule usedTutorial;
	private bool stoppedBySelf;

	private void ShowTutorial(){
		
		stoppedBySelf = true;
		Time.timeScale = 0;
		
		string def = ControlScheme.GetControlString();
		
		if (def.Equals("Touch") && !touchManualModule.IsDone) {
			usedTutorial = touchManualModule;
		} else if (def.Equals("Button") && !vButtonModule.IsDone){	
			usedTutorial = vButtonModule;
		}
		
		// Any other scheme, or a module that is already done, leaves usedTutorial null and ends
		// the step at once.
		if (usedTutorial == null) {
			OnEnd();
		} else {
			controller.StartTutorial(usedTutorial);
		}
	}

	public override void OnStart(){
		controller.RegisterUpdate(this);
		usedTutorial = null;
		ShowTutorial();
	}
	
	public override void OnUpdate(){
		// Checked each update; when the chosen module is no longer started, OnEnd closes it and
		// restores time.
		if(usedTutorial == null || !usedTutorial.isStarted){
			OnEnd();
		}
	}
	
	public override void OnEnd(){
		if(stoppedBySelf) Time.timeScale = 1;
		controller.RemoveUpdate(this);
		
		if (usedTutorial != null) {
			usedTutorial.CloseModule();
			usedTutorial = null;
		}
		
		base.OnEnd();
	}
}
