/*
 * Fires arrows on a computed arc, with two proc-driven variants. Multi-shot fans out several
 * arrows at multiShotDamage scale. Hyper-pierce replaces each arrow with an instant horizontal ray
 * whose damage falls with each target. Both chances go through PRD instances, which are rebuilt
 * when the rounded chance changes.
 */
using UnityEngine;

public class BowWeapon : RangedWeapon {
	public float hyperPierceChance;
	public float hyperPierceReduction = 0.3f;
	public float hyperPierceMinimum = 0.1f;
	public AudioClip hyperPierceSound;
	public GameObject hyperPierceEffect;
	public float multiShotChance;
	public float multiShotDamage;
	public int multiShotCount;

	private PRD _hyperPiercePRD;
	private PRD _multiShotPRD;
	
	private PRD hyperPiercePRD
	{
		get
		{
			if(_hyperPiercePRD == null || _hyperPiercePRD.probability != Mathf.RoundToInt(hyperPierceChance))
			{
				_hyperPiercePRD = new PRD(Mathf.RoundToInt(hyperPierceChance));
			}
			
			return _hyperPiercePRD;
		}
	}
	
	private PRD multiShotPRD
	{
		get
		{
			if(_multiShotPRD == null || _multiShotPRD.probability != Mathf.RoundToInt(multiShotChance))
			{
				_multiShotPRD = new PRD(Mathf.RoundToInt(multiShotChance));
			}
			
			return _multiShotPRD;
		}
	}
	
	protected override Vector2 FindVelocity(Vector2 target)
	{			
		var gForce = Physics2D.gravity.y * projectile.GetComponent<Rigidbody2D>().gravityScale;
			
		var s2 = projectile.speed * projectile.speed;
		
		var d = target.x - transform.position.x;
		
		var x1 = -gForce * d / s2;
		
		var rad = 0f;
		
		// x1 is sin(2θ) from the projectile range formula; beyond ±1 the target is out of reach
		// and the 45° or 135° maximum-range angle is used.
		if(x1 > 1)
		{
			rad = 45f * Mathf.Deg2Rad;
		}
		else if(x1 < -1)
		{
			rad = 135f * Mathf.Deg2Rad;
		}
		else
		{
			rad = Mathf.Asin(x1) * 0.5f;

			if(rad < 0)
			{
				// Targets to the left give a negative angle, which becomes the mirrored low arc:
				// x1 = -0.5 gives -15°, then 165°.
				rad += Mathf.PI;
			}
		}

		return new Vector2(Mathf.Cos(rad) * projectile.speed, Mathf.Sin(rad) * projectile.speed);
	}

	protected override void ConfirmAttack()
	{
		var vel = GetVelocity(hitData);
		
		var hyperPierce = (hyperPiercePRD.isProc);
		var count = 1;
		var damage = 1f;

		if(multiShotPRD.isProc)
		{
			count = multiShotCount;
			damage = multiShotDamage;
		}
	
		if(hyperPierce && hyperPierceSound)
		{
			hyperPierceSound.PlayOneShot();
		}
	
		var side = (int)behavior.motion.direction;
		
		for(int i = 0; i < count; ++i)
		{
			var o = origin.position;
			
			// Shot 0 stays at origin; shots 1, 2, 3, 4 are offset by +0.1, -0.1, +0.2, -0.2 in y.
			if(i % 2 == 0) // Up slightly
			{
				o.y += -0.05f * i;
			}
			else // Down slightly
			{
				o.y += 0.1f * (i - ((int)(i * 0.5f)));
			}
			
			if(hyperPierce)
			{
				var hyperScale = 1f;
				
				// Reuses hitDatas, so one pierce hits at most maxHit targets within 100 units.
				var hyperHitCount = Physics2D.RaycastNonAlloc(o, new Vector2(side, 0), hitDatas, 100f, behavior.targetFilter.value);
				
				for(int j = 0; j < hyperHitCount; ++j)
				{
					var h = hitDatas[j];
					ApplyDamage(h.collider.gameObject, h.point, hyperScale);
					// Each further target takes less: with the defaults the scales run 1, 0.7,
					// 0.4, 0.1, 0.1.
					hyperScale = Mathf.Max(hyperScale - hyperPierceReduction, hyperPierceMinimum);
				}
				
				var ef = hyperPierceEffect.Spawn(o);
				ef.transform.localScale = new Vector3((int)behavior.motion.direction, 1f, 1f);
				GameCamera.Instance.Shake(new Vector2(1, 0) * 0.25f, 0.3f, 0, false);
			}
			else
			{
				var angle = 0f;
			
				// Angles alternate around the aim: shots 1, 2, 3, 4 turn by 3°, -3°, 6°, -6°,
				// times side.
				if(i % 2 == 0) // Up slightly
				{
					angle = side * -1.5f * Mathf.Deg2Rad * i;
				}
				else // Down slightly
				{
					angle = side * 3 * Mathf.Deg2Rad * (i - ((int)(i * 0.5f)));
				}
				
				// Standard 2D rotation of vel by angle.
				var v = new Vector2(vel.x * Mathf.Cos(angle) - vel.y * Mathf.Sin(angle), vel.x * Mathf.Sin(angle) + vel.y * Mathf.Cos(angle));
				
				ProduceProjectile(v, o, damage);
			}
		}
	}
}
