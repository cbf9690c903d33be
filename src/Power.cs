/*
 * On pickup, cuts the collector's PowerSkill cooldown by value, if it has a PowerSkill.
 */
using UnityEngine;

public class Power : PickUp {
	public float value;
	protected override void OnPickUp(GameObject o) {
		if(o.GetComponent<PowerSkill>()) o.GetComponent<PowerSkill>().CutCooldown(value);
	}
}
