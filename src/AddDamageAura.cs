/*
 * Equipping adds a new DamageAura component to the user's object and copies every field below onto
 * it unchanged.
 */
using FullInspector;
using UnityEngine;

public class AddDamageAura : IItemFunctionEquip {
	public LayerMask filter;
	/// <summary>
	/// These defaults apply unless the inspector changes them: radius 1, a tick every 0.5, and at
	/// most 50 targets.
	/// </summary>
	public float radius = 1;
	public float tick = 0.5f;
	public int maxTarget = 50;
	public float dps;

	public GameObject effect;
	public GameObject hitEffect;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<DamageAura>();
		ai.radius = radius;
		ai.filter = filter;
		ai.tick = tick;
		ai.maxTarget = maxTarget;
		ai.dps = dps;
		ai.effect = effect;
		ai.hitEffect = hitEffect;
	}
}
