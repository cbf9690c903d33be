/*
 * Fires an arrow volley that, after separate delays, shows a rain effect with a delayed camera
 * shake and then hurts and roots every living zombie. Perform stores the ratio and plays the
 * animation. ConfirmSkill spawns the arrow effect and schedules both Rain and ApplyDamage, each
 * timed from confirmation.
 */
using UnityEngine;
using AdsIxvoNexExtensions;

public class RainOfArrow : PowerSkill
{
	
	public float rainAfter;
	public float damageAfter;
	
	public Vector2 shakeMagnitude;
	public float shakeDuration;
	public float shakeDelay;
	public float rootDuration;
	
	public GameObject arrowEffect;
	public GameObject arrowRainEffect;
	public GameObject rootEffect;
	
	public float minRatio;
	public float maxRatio;
	private float ratio;
	
	protected override void Perform(object parameter)
	{
		ratio = (float)parameter;
		Shoot();
	}
	
	protected override void ConfirmSkill()
	{
		GameObject arrowEff = arrowEffect.Spawn(transform.position);
		// Mirrors the effect around y when the caster faces left.
		arrowEff.transform.rotation = Quaternion.Euler(new Vector3(0f, (behavior.motion.direction == Motion.Direction.Left) ? 180 : 0, 0f));
		arrowEff.transform.parent = transform;
		
		CoroutineHelper.DoAfter(this, rainAfter, Rain);
		CoroutineHelper.DoAfter(this, damageAfter, ApplyDamage);
	}
	
	protected void ApplyDamage()
	{
		int hit = 0;
		
		float tmpRatio = maxRatio - minRatio;
		float r = ratio * tmpRatio + minRatio;
		
		foreach (Zombie zombie in Zombie.zombies) {
			if (!zombie.target.IsDead) {
				zombie.target.Hurt((baseDamage + bonusDamage) * r, zombie.transform.position, behavior);
				
				// A new Rootable is added on every cast, even when the zombie already carries one.
				var rootable = zombie.gameObject.AddComponent<Rootable>();
				rootable.duration = rootDuration;
				rootable.effect = rootEffect;
				
				hit++;
			}
		}
		
		FinishSkill(hit);
	}
	
	
	private void Shoot()
	{
		behavior.PlayAnimation("skill");
	}
	
	private void Rain()
	{
		arrowRainEffect.Spawn();
		GameCamera.Instance.Shake(shakeMagnitude, shakeDuration, shakeDelay, false);
	}
}
