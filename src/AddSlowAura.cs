/*
 * Equipping adds a new SlowAura component to the user's object. It copies the slow amount and
 * duration plus the radius, filter, tick and target cap, whose defaults are 1, 0.5 and 50.
 */
using FullInspector;
using UnityEngine;

public class AddSlowAura : IItemFunctionEquip {
	public float amount;
	public float duration;
	public LayerMask filter;
	public float radius = 1;
	public float tick = 0.5f;
	public int maxTarget = 50;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<SlowAura>();
		ai.amount = amount;
		ai.duration = duration;
		ai.radius = radius;
		ai.filter = filter;
		ai.tick = tick;
		ai.maxTarget = maxTarget;
	}
}
