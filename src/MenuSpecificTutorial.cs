/*
 * Starts the given tutorial only if the current menu's name matches menuName, or with NotEquals
 * does not match it. It then ends once that tutorial is no longer started, and otherwise ends at
 * once.
 */
using UnityEngine;

public class MenuSpecificTutorial : AbstractTutorial {
	
	public enum MenuEquality {
		Equals,
		NotEquals
	};
	
	public string menuName;
	public MenuEquality equality;
	
	public ITutorial tutorial;
	
	public override void OnStart(){
		
		MenuState state = UIController.Instance.currentState;
		
		// With no current menu state, neither comparison is made and the step ends.
		if (state == null){
			OnEnd();
			return;
		}
		
		switch(this.equality){
		case MenuEquality.Equals:
			if(state.menuName.Equals(menuName)){
				controller.StartTutorial(tutorial);
				controller.RegisterUpdate(this);
			} else {
				OnEnd();
			}
			break;
		case MenuEquality.NotEquals:
			if(!state.menuName.Equals(menuName)){
				controller.StartTutorial(tutorial);
				controller.RegisterUpdate(this);
			} else {
				OnEnd();
			}
			break;
		default:
			OnEnd();
			break;
		}
	}
	
	public override void OnUpdate(){
		if (!tutorial.isStarted) {
			OnEnd();
		}
	}
	
	public override void OnEnd(){
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
