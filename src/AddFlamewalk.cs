/*
 * Equipping adds a new Flamewalk component to the user's object. It copies the movement threshold
 * and interval, the sound, both effect prefabs, and the damage-over-time amount and duration onto
 * it unchanged.
 */
using FullInspector;
using UnityEngine;

public class AddFlamewalk : IItemFunctionEquip {
	public float moveThreshold;
	public float interval;
	public AudioClip burningSound;
	public GameObject wallOfFire;
	public GameObject burningEffect;
	public float dot;
	public float dotDuration;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<Flamewalk>();
		ai.moveThreshold = moveThreshold;
		ai.interval = interval;
		ai.burningSound = burningSound;
		ai.wallOfFire = wallOfFire;
		ai.burningEffect = burningEffect;
		ai.dot = dot;
		ai.dotDuration = dotDuration;
	}
}
