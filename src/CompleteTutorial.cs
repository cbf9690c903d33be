/*
 * A step that ends as soon as it starts, with no other effect.
 */
using UnityEngine;

public class CompleteTutorial : AbstractTutorial {

	public string achievementInternalID;

	public override void OnStart(){
		OnEnd();
	}
	
	public override void OnUpdate(){
	}
}
