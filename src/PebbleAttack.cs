/*
 * Darkens the stage and, on confirmation, revives the summoner's summoned unit, makes it
 * invulnerable for ten seconds, hurts every living zombie and restores the lighting. Perform saves
 * the lighting and stores the damage ratio, and ConfirmSkill does all the remaining work in one
 * call.
 */
using UnityEngine;
using AdsIxvoNexExtensions;

public class PebbleAttack : PowerSkill
{
	
	public Color ambient;
	public Color unlit;
	public float transTime;
	
	public Vector2 shakeMagnitude;
	public float shakeDuration;
	
	public float damageAfter;
	
	public float interval;
	public float height;
	public float minX;
	public float maxX;
	public float minRot;
	public float maxRot;
	
	public float minRatio;
	public float maxRatio;
	private float ratio;
	
	private Color currentAmbient;
	private Color currentUnlit;
	
	private float _interval;
	
	protected override void Perform(object parameter)
	{
		currentAmbient = StageDisplayManager.Instance.ChangeAmbient(ambient, transTime);
		currentUnlit = StageDisplayManager.Instance.ChangeUnlit(unlit, transTime);
		
		// Unboxing throws unless the parameter is a boxed float.
		ratio = (float)parameter;
		
		behavior.PlayAnimation("skill");
		
		GameCamera.Instance.Shake(shakeMagnitude, shakeDuration, 0f, true);
	}
	
	protected override void ConfirmSkill()
	{
		ApplyDamage();
	}
	
	protected void ApplyDamage()
	{

		// The caster must be a Summoner, or the as cast yields null and this line throws.
		DefaultBehavior summoned = (behavior as Summoner).summoned;
		// GetComponentsInChildren also returns components on the summoned object itself.
		foreach (var comp in summoned.GetComponentsInChildren(typeof(Revivable)))
		{
			var rev = comp as Revivable;
			rev.Revive();
		}

		summoned.target.UpdateHealth(1);

		var invulnerable = summoned.gameObject.AddComponent<Invulnerable>();
		invulnerable.duration = 10f;

		int hit = 0;

		float tmpRatio = maxRatio - minRatio;
		// This is the same linear map as the other skills: ratio 0 gives minRatio and 1 gives
		// maxRatio.
		float r = ratio * tmpRatio + minRatio;
		
		foreach (Zombie zombie in Zombie.zombies) {
			if (!zombie.target.IsDead) {
				// Hurt target
				zombie.target.Hurt((baseDamage + bonusDamage) * r, zombie.transform.position, behavior);
				
				
				hit++;
			}
		}

		
		FinishSkill(hit);
		
		StageDisplayManager.Instance.ChangeAmbient(currentAmbient, transTime);
		StageDisplayManager.Instance.ChangeUnlit(currentUnlit, transTime);
	}
}
