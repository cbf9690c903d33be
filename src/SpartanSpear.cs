/*
 * A weapon combo: each confirmed attack within comboWindow of the last one advances combo, which
 * picks a damage scale. The last step of maxCombo adds extra force and camera shake, then wraps
 * the combo back to zero.
 */
using UnityEngine;

public class SpartanSpear : BasicWeapon
{
	public float[] damageScales = { 1f, 1f };
	public int maxCombo = 2;
	public float finalForceScale = 1f;
	public float shakeAmount;
	public float comboWindow = 1f;

	private int combo;
	private float lastHit;

	private bool isFinal { get { return combo >= maxCombo - 1; } }

	protected override float GetDamage(float scale)
	{
		if (damageScales != null && damageScales.Length > 0)
			scale *= damageScales[Mathf.Min(combo, damageScales.Length - 1)];
		return base.GetDamage(scale);
	}

	protected override float GetForce()
	{
		return base.GetForce() * (isFinal ? finalForceScale : 1f);
	}

	protected override void ConfirmAttack()
	{
		if (Time.time - lastHit > comboWindow)
			combo = 0;
		base.ConfirmAttack();
		if (isFinal && shakeAmount > 0f)
			GameCamera.Instance.Shake(critShakeVector * shakeAmount, 0.3f, 0, false);
		combo = isFinal ? 0 : combo + 1;
		lastHit = Time.time;
	}

	public void Counter()
	{
		ForceAttack();
	}
}
