/*
 * Counts down time in scaled seconds each frame and ends the step at zero; a zero or negative time
 * ends it on the first update.
 */
using UnityEngine;

public class WaitForTime : AbstractTutorial
{
	public float time;
	private float _time;

	public override void OnStart()
	{
		controller.RegisterUpdate(this);
		_time = time;
	}
	
	public override void OnUpdate()
	{
		_time -= Time.deltaTime;
		if (_time <= 0)
		{
			OnEnd();
		}
	}

	public override void OnEnd()
	{
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
