/*
 * Ends the step when a boss whose data id equals bossID spawns or is killed, depending on
 * waitUntil.
 */
using UnityEngine;

public class WaitBoss : AbstractTutorial
{
	public enum WaitUntil{Spawned, Killed};
	public WaitUntil waitUntil;
	public int bossID;

	void CheckBoss(Zombie boss)
	{
		// Bosses without data never match.
		if (boss.data != null && boss.data.id == bossID)
		{
			OnEnd();
		}
	}

	public override void OnStart()
	{
		switch (waitUntil)
		{
			case WaitUntil.Spawned:
				BossNotifier.onBossSpawn += CheckBoss;
				break;
			case WaitUntil.Killed:
				BossNotifier.onBossKill += CheckBoss;
				break;
		}
	}
	
	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
		// Both events are unsubscribed whatever the mode; in C#, removing a handler that was never
		// added does nothing.
		BossNotifier.onBossSpawn -= CheckBoss;
		BossNotifier.onBossKill -= CheckBoss;

		base.OnEnd();
	}
}
