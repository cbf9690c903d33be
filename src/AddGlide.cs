/*
 * Equipping adds a new Glide component to the user's object with the configured amount and effect.
 */
using FullInspector;
using UnityEngine;

public class AddGlide : IItemFunctionEquip {
	public float amount;
	public GameObject effect;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<Glide>();
		ai.amount = amount;
		ai.effect = effect;
	}
}
