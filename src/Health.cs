/*
 * On pickup, heals every Player-tagged object by healAmount plus healPercent of its max health,
 * then publishes a PowerUp mission event.
 */
using UnityEngine;

public class Health : PickUp {
	public int healAmount;
	public float healPercent;

	protected override void OnPickUp(GameObject o) {
		foreach(GameObject player in GameObject.FindGameObjectsWithTag ("Player")) {
			DefaultBehavior behavior = player.GetComponent<DefaultBehavior> ();
			behavior.target.Heal (this.healAmount + this.healPercent * behavior.target.MaxHealth);
		}
		
		MissionManager.Instance.Publish("PowerUp", 1);
	}
}
