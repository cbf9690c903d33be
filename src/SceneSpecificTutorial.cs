/*
 * Starts the given tutorial only if the loaded scene index equals scene, or with NotEquals differs
 * from it. It then ends once that tutorial is no longer started, and otherwise ends at once.
 */
using UnityEngine;

public class SceneSpecificTutorial : AbstractTutorial {
	
	public enum MenuEquality {
		Equals,
		NotEquals
	};
	
	public int scene;
	public MenuEquality equality;
	
	public ITutorial tutorial;
	
	public override void OnStart(){
		// Example: scene 2 with Equals runs the tutorial only in scene 2; with NotEquals it runs
		// in every scene but 2.
		switch(this.equality){
		case MenuEquality.Equals:
			if(Application.loadedLevel == scene){
				controller.StartTutorial(tutorial);
				controller.RegisterUpdate(this);
			} else {
				OnEnd();
			}
			break;
		case MenuEquality.NotEquals:
			if(Application.loadedLevel != scene){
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
