/*
 * Equipping adds a new LifeOnHit component to the user's object with the configured amount and
 * effect.
 */
using FullInspector;
using UnityEngine;

public class AddLifeOnHit : IItemFunctionEquip {
	public float amount;
	public GameObject effect;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<LifeOnHit>();
		ai.amount = amount;
		ai.effect = effect;
	}
}
