/*
 * Ends the step the first time StageManager reports not enough stamina; OnEnd unsubscribes, so
 * later reports are ignored.
 */
using UnityEngine;

public class WaitStamina : AbstractTutorial
{
	public override void OnStart()
	{
		StageManager.onNotEnoughStamina += OnEnd;
	}

	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
		StageManager.onNotEnoughStamina -= OnEnd;
		base.OnEnd();
	}
}
