/*
 * Each scan chooses between a melee strike and a falling fireball. isMelee is set when the melee
 * line hits; otherwise the ranged scan runs and picks a drop point near origin. ConfirmAttack then
 * either damages the stored hits or spawns an ExplodingProjectile, optionally leaving a wall of
 * fire. Successful hits go through Burn.
 */
using UnityEngine;

public class FireBallWeapon : RangedWeapon
{
	public Transform startMelee;
	public Transform endMelee;
	
	public float meleeScale;
	
	public GameObject burningEffect;

	public GameObject fireEffect;

	public AudioClip fallingSound;
	public AudioClip meleeSound;
	public AudioClip burningSound;
	public float fallingSoundDelay;
	
	public float scale;
	public float dot;
	public float dotDuration;
	public float explodingCorpseDamage;
	
	public GameObject wallOfFire;
	public float wofDuration;
	
	public float anticipation;
	public float xPrecision;
	public float precision;
	
	public bool isMelee { get; private set; }
	
	private Vector3 targetPosition;
	
	protected override void Awake()
	{
		base.Awake();
	}

	protected override Vector2 FindVelocity(Vector2 target)
	{			
		// Aims straight down, at 270°, spread by up to precision degrees.
		var angle = (270f + UnityEngine.Random.Range(-precision, precision)) * Mathf.Deg2Rad;
		
		return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * projectile.speed;
	}
	
	protected override Vector2 GetForceVector(Vector2 hitPos, Vector3 sourcePos)
	{
		if(isMelee)
		{
			// Melee knockback is purely horizontal, without forceVector's upward part.
			Vector2 f = new Vector2(1, 0);
			f.x = f.x * Mathf.Sign(hitPos.x - sourcePos.x);

			return f;
		}
		
		return base.GetForceVector(hitPos, sourcePos);
	}

	private float GetTime(float accel, float initSpeed, float dis)
	{
		var a = accel;
		var b = 2 * initSpeed;
		var c = -2 * dis;
		
		// Solves dis = initSpeed·t + accel·t²/2 for t and keeps the later root; accel -9.81,
		// initSpeed -5, dis -10 gives t ≈ 1.01.
		var plus = Mathf.Sqrt(b * b - 4 * a * c);
		
		var first = (-b + plus) / (2 * a);
		var second = (-b - plus) / (2 * a);
		
		return Mathf.Max(first, second);
	}

	
	protected override void ConfirmAttack()
	{	
		if(isMelee)
		{
			// Uses the hits stored by the last FindTarget instead of scanning again.
			for(int i = 0; i < hitCount; ++i)
			{
				ApplyDamage(hitDatas[i].collider.gameObject, hitDatas[i].point, meleeScale);
			}
		}
		else
		{	
			if(fallingSound)
			{
				if(fallingSoundDelay > 0)
				{
					CoroutineHelper.DoAfter(this, fallingSoundDelay, () => fallingSound.PlayOneShot());	
				}
				else
				{
					fallingSound.PlayOneShot();
				}
			}

			var v = GetVelocity(hitData);
			
			// Time to fall from the drop point's height to y = 0, using gravity without the body's
			// gravityScale.
			var t = GetTime(Physics2D.gravity.y, v.y, -targetPosition.y);
			
			// Moves the spawn point back by the horizontal drift, so the ball lands near the
			// chosen x.
			targetPosition.x -= v.x * t; 
			
			var p = ProduceProjectile(v, targetPosition, 1);
			(p as ExplodingProjectile).scale = scale;
			
			if(wofDuration > 0)
			{
				(p as ExplodingProjectile).onExplode = SpawnWoF;
			}
		}	
	}
	
	private bool FindTargetMelee(int layerMask)
	{
		// A melee hit wins; otherwise both branches below fall back to the ranged scan.
		hitCount = Physics2D.LinecastNonAlloc(startMelee.position, endMelee.position, hitDatas, layerMask);

		if(hitCount > 0)
		{
			isMelee = true;
			return true;
		}
		
		if(cooldown <= 0)
		{
			isMelee = false;
			return FindTargetRange(layerMask);
		}
		
		isMelee = false;
		return FindTargetRange(layerMask);
	}
	
	private bool FindTargetRange(int layerMask)
	{
		var result = base.FindTarget(layerMask);
		
		targetPosition = origin.position;
		// Random horizontal offset of up to xPrecision around origin.
		targetPosition.x -= UnityEngine.Random.Range(-xPrecision, xPrecision);

		isMelee = false;
		
		return result;
	}

	
	public override bool FindTarget(int layerMask)
	{
		return FindTargetMelee(layerMask);
	}
	
	public override bool ApplyDamage (GameObject o, Vector2 hitPos, float scale, Vector3 sourcePos)
	{
		var r = base.ApplyDamage(o, hitPos, scale, sourcePos);

		if(r)
		{
			Burn(o);
		}
		
		return r;
	}
	
	public override void ForceAttack ()
	{
		if(GetComponent<Stun>())
		{
			return;
		}

		// Scans first so that isMelee is known before the sound plays and base.ForceAttack starts
		// the attack.
		FindTarget();
		
		if(isMelee && meleeSound)
		{
			meleeSound.PlayOneShot();
		}

		base.ForceAttack();
	}
	
	public void SpawnWoF(Vector3 pos)
	{
		if(burningSound)
		{
			burningSound.PlayOneShot();
		}

		var fire = wallOfFire.Spawn();
		
		var norm = fire.transform.position;
		// Only x comes from the explosion; the rest of the position stays as Spawn placed it.
		norm.x = pos.x;
		
		fire.transform.position = norm;
		
		Trap t = fire.GetComponent<Trap>();
		t.duration = wofDuration;
		t.trapFunction = Burn;
	}
	
	public void Burn(GameObject o)
	{
		if(burningSound)
		{
			burningSound.PlayOneShot();
		}
	
		if(dot > 0 && dotDuration > 0)
		{
			var b = o.AddComponent<Burning>();
			b.burningEffect = burningEffect;
			b.dot = dot;
			b.duration = dotDuration;
			b.source = behavior;
		}
		
		if(explodingCorpseDamage > 0)
		{
			var e = projectile as ExplodingProjectile;

			var c = o.AddComponent<ExplodingCorpse>();
			// The corpse lasts dotDuration and copies its explosion settings from the projectile
			// prefab, which must be an ExplodingProjectile.
			c.duration = dotDuration;
			c.damage = explodingCorpseDamage;
			c.radius = e.radius;
			c.centerScale = e.centerScale;
			c.rimScale = e.rimScale;
			c.filter = behavior.targetFilter;
			c.explosionEffect = e.explosionEffect;
			c.explosionSound = e.hitSound;
			c.shakeMagnitude = e.shakeMagnitude;
			c.constantDamage = e.constantDamage;
			c.simpleDistance = e.simpleDistance;
			c.source = behavior;
		}
	}
}
