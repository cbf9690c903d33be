/*
 * Equipping adds a new Stomp component to the user's object. It copies the layer filter, the sound
 * and effect, and the geometry of the stomp: offset, radius, force and force direction.
 */
using FullInspector;
using UnityEngine;

public class AddStomp : IItemFunctionEquip {
	public LayerMask filter;
	public AudioClip stompClip;
	public GameObject stompEffect;

	public Vector3 offset;
	public float radius;
	public float force;
	public Vector2 forceVector;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<Stomp>();
		ai.filter = filter;
		ai.stompClip = stompClip;
		ai.stompEffect = stompEffect;

		ai.offset = offset;
		ai.radius = radius;
		ai.force = force;
		ai.forceVector = forceVector;
	}
}
