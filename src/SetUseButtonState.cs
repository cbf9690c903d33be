/*
 * Sets the UI controller's useButton flag from useButtonState and ends at once.
 */
using UnityEngine;

public class SetUseButtonState : AbstractTutorial {
	
	public bool useButtonState;
	
	public override void OnStart(){
		UIController.Instance.useButton = useButtonState;
		OnEnd();
	}
	
	public override void OnUpdate(){}
}
