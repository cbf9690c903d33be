/*
 * Equipping adds a new StunOnHit component to the user's object with the configured chance,
 * duration and effect.
 */
using FullInspector;
using UnityEngine;

public class AddStunOnHit : IItemFunctionEquip {
	public int chance;
	public float duration;
	public GameObject effect;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<StunOnHit>();
		ai.chance = chance;
		ai.duration = duration;
		ai.effect = effect;
	}
}
