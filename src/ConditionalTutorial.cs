/*
 * Pauses time and asks a yes/no question. On yes, it starts the given tutorial and ends once that
 * tutorial is no longer started; on no, it ends at once, restoring timeScale to 1 either way.
 */
using UnityEngine;

public class ConditionalTutorial : AbstractTutorial {
	
	public string title;
	public string message;
	public bool localizeTitle;
	public bool localizeMsg;
	public ITutorial tutorial;
	
	private void OnYes(){
		controller.StartTutorial(tutorial);
		controller.RegisterUpdate(this);
	}
	
	private void OnNo(){
		OnEnd();
	}

	public override void OnStart(){
		
		// Time stays frozen while the confirmation is open and while the chosen tutorial runs.
		Time.timeScale = 0;
		string t = (localizeTitle) ? Localization.Get(this.title) : this.title;
		string m = (localizeMsg) ? Localization.Get(this.message) : this.message;
		
		UIController.Instance.ShowConfirmation(t, m, OnYes, OnNo);
	}
	
	public override void OnUpdate(){
		if (!tutorial.isStarted) {
			OnEnd();
		}
	}
	
	public override void OnEnd(){
		Time.timeScale = 1;
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
