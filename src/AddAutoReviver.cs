/*
 * Equipping adds a new AutoReviver component to the user's object and copies its cooldown, health
 * scale and effect onto it.
 */
using FullInspector;
using UnityEngine;

public class AddAutoReviver : IItemFunctionEquip {
	public float cooldown;
	public float healthScale;
	public GameObject effect;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<AutoReviver>();
		ai.cooldown = cooldown;
		ai.healthScale = healthScale;
		ai.effect = effect;
	}
}
