/*
 * Unlocks the UI lock named lockId and ends the step at once.
 */
using UnityEngine;

public class UnlockUILock : AbstractTutorial
{
	public string lockId;

	public override void OnStart()
	{
		UILock.Unlock(lockId);
		OnEnd();
	}

	public override void OnUpdate()
	{
	}
}
