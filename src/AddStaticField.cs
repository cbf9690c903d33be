/*
 * Equipping adds a new StaticField component to the user's object. It copies the damage and
 * interval, then two effect and sound pairs: one for the field itself and one for its lightning.
 */
using FullInspector;
using UnityEngine;

public class AddStaticField : IItemFunctionEquip {
	public float damage;
	public float interval;
	public GameObject staticFieldEffect;
	public AudioClip staticFieldSound;

	public GameObject lightningEffect;
	public AudioClip lightningSound;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<StaticField>();
		ai.damage = damage;
		ai.interval = interval;
		ai.staticFieldEffect = staticFieldEffect;
		ai.staticFieldSound = staticFieldSound;

		ai.lightningEffect = lightningEffect;
		ai.lightningSound = lightningSound;
	}
}
