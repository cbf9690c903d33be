/*
 * Equipping adds a new ArmorBreakOnHit component to the user's object and copies the four
 * configured values onto it.
 */
using FullInspector;
using UnityEngine;

public class AddArmorBreakOnHit : IItemFunctionEquip {
	public float amount;
	public float duration;
	public int maxStack;
	public GameObject effect;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<ArmorBreakOnHit>();
		ai.amount = amount;
		ai.duration = duration;
		ai.maxStack = maxStack;
		ai.effect = effect;
	}
}
