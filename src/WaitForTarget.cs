/*
 * Each frame, ends the step when the player's weapon finds a target while the player is on the
 * ground; it ends at once if there is no player or the current target is dead.
 */
using UnityEngine;

public class WaitForTarget : AbstractTutorial
{
	DefaultBehavior player;

	public override void OnStart()
	{
		// In the early-exit cases OnEnd queues the removal right after this, and since additions
		// apply before removals the step is never updated.
		controller.RegisterUpdate(this);
		var playerObj = GameController.Instance.player;
		if (playerObj == null)
		{
			OnEnd();
		}
		else
		{
			player = playerObj.GetComponent<DefaultBehavior>();
			if (player.target.IsDead)
			{
				OnEnd();
			}
		}
	}
	
	public override void OnUpdate()
	{
		if(player.weapon.FindTarget())
		{
			if (player.motion.onGround)
			{
				OnEnd();
			}
		}
	}

	public override void OnEnd()
	{
		controller.RemoveUpdate(this);
		base.OnEnd();
	}
}
