/*
 * Gives each target one Slow from this aura. A repeat application resets the existing Slow instead
 * of adding another.
 */
using UnityEngine;

public class SlowAura : Aura
{
	public float amount;
	public float duration;
	
	protected override void Apply(GameObject target, Collider2D collider)
	{
		foreach (Slow slow in Slow.slows) {
			if (slow.source == this && slow.gameObject == target) {
				slow.Reset();
				return;
			}
		}
		
		Slow target_slow = target.AddComponent<Slow>();
		target_slow.amount = amount;
		target_slow.duration = duration;
		target_slow.source = this;
	}
}
