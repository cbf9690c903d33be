/*
 * Equipping adds a new PoisonOnHit component to the user's object and copies the poison effect,
 * strength and duration onto it.
 */
using FullInspector;
using UnityEngine;

public class AddPoisonOnHit : IItemFunctionEquip {
	public GameObject poisonEffect;
	public float strength;
	public float duration;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<PoisonOnHit>();
		ai.poisonEffect = poisonEffect;
		ai.strength = strength;
		ai.duration = duration;
	}
}
