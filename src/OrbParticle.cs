/*
 * On pickup, cuts the cooldown of the picker's PowerSkill when it has one.
 */
using UnityEngine;

public class OrbParticle : PickUpParticle {
	public float value;

	protected override void OnPickUp(GameObject o) {
		PowerSkill pc = o.GetComponent<PowerSkill>();
		if (pc != null) {
			pc.CutCooldown();
		}
	}
}
