/*
 * Equipping adds a new ChainLightning component to the user's object. It copies the damage and
 * chaining settings (radius, base damage, reduction, maximum chain) and then the presentation
 * settings (offset, effect, effect length, sound).
 */
using FullInspector;
using UnityEngine;

public class AddChainLightning : IItemFunctionEquip {
	public float radius;
	public float baseDamage;
	public float reduction;
	public int maxChain;

	public Vector3 offset;
	public GameObject effect;
	public float effectLength;
	public AudioClip effectSound;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<ChainLightning>();
		ai.radius = radius;
		ai.baseDamage = baseDamage;
		ai.reduction = reduction;
		ai.maxChain = maxChain;

		ai.offset = offset;
		ai.effect = effect;
		ai.effectLength = effectLength;
		ai.effectSound = effectSound;
	}
}
