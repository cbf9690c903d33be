/*
 * Runs a melee attack in stages. Attack or ForceAttack starts the animation and the cooldown, and
 * an animation event then calls ConfirmAttack. ConfirmAttack casts a line from start to end and
 * sends each collider hit to ApplyDamage. ApplyDamage rolls damage and crits from the owner's
 * stats, hurts the target, plays sounds and effects, and knocks the target back. FindTarget writes
 * hitDatas and hitCount, and other methods and subclasses read them, so a scan must come before
 * its results are used.
 */
using UnityEngine;

public class BasicWeapon : MonoBehaviour {
	public struct Hit {
		public Targetable target;
		public float damage;
	}

	public Transform start;
	public Transform end;
	public int maxHit = 1;
	/// <summary>
	/// Sized to maxHit in Awake, so the linecast keeps at most that many hits; changing maxHit
	/// later does not resize it.
	/// </summary>
	protected RaycastHit2D[] hitDatas;
	protected float cooldown;
	protected int hitCount;
	public bool canAttackOnAir;
	public float attackMomentum;
	public float cd;
	public bool autoAttack;
	public float variance = 0.1f;

	public float forceVariance = 0.4f;
	public Vector2 forceVector = new Vector2 (1, 0.5f);

	public AudioClip[] swingSound;
	public AudioClip[] hitSound;
	public AudioClip[] critSound;
	public GameObject[] hitEffect;
	public GameObject[] critEffect;
	
	public float critShake = 0.125f;
	public Vector2 critShakeVector = new Vector2(1, 1);

	private PRD _critPRD;

	public DefaultBehavior behavior { get; protected set; }
	/// <summary>
	/// Returns the first slot even when hitCount is zero, when it holds whatever an earlier scan
	/// left there.
	/// </summary>
	public RaycastHit2D hitData { get { return hitDatas [0]; } }

	private PRD critPRD
	{
		get
		{
			// Rebuilt whenever the stat's crit chance differs from the one it was made with, so
			// stat changes apply on the next roll.
			if(_critPRD == null || _critPRD.realProbability != behavior.stat.modified.critChance)
			{
				_critPRD = new PRD(behavior.stat.modified.critChance);
			}

			return _critPRD;
		}
	}
 
 	// Use this for initialization
	protected virtual void Awake () 
    {
		behavior = GetComponent<DefaultBehavior>();
		
		cooldown = 0;

		hitDatas = new RaycastHit2D[maxHit];
		hitCount = 0;
	}
	
	// Update is called once per frame
	protected virtual void Update () 
    {
		// While behavior.target reports dead nothing runs, including the cooldown countdown.
		if(behavior.target.IsDead)
		{
			return;
		}

		if(CanAttack) // Animation end and cooldown is zero
		{
			if(autoAttack)
			{
				AutoAttack();
			}
		}
		else // Still in attack animation or cooldown is ongoing
		{
			// The countdown also runs during the attack animation, so cooldown can drop below
			// zero; CanAttack only checks for <= 0.
			cooldown -= Time.deltaTime;
		}
	}
	
	protected virtual float GetDamage(float scale)
	{
		// Uniform spread around the stat: with damage 10 and variance 0.1 the result lies between
		// 9 and 11 before scale.
		return behavior.stat.modified.damage * UnityEngine.Random.Range(1 - variance, 1 + variance) * scale;
	}

	protected virtual float GetForce()
	{
		return behavior.stat.modified.force * UnityEngine.Random.Range(1 - forceVariance, 1 + forceVariance);
	}

	protected virtual Vector2 GetForceVector(Vector2 hitPos, Vector3 sourcePos)
	{
		Vector2 f = forceVector;
		
		// Points the horizontal push away from the source; Mathf.Sign returns 1 for zero, so a hit
		// at the same x is pushed toward +x.
		f.x = f.x * Mathf.Sign(hitPos.x - sourcePos.x);

		return f;
	}

	protected virtual bool IsCritical()
	{
		return critPRD.isProc;
	}

	protected virtual void AutoAttack()
	{
		if(FindTarget())
		{	
			Attack();
		}
	}
	
	// Called by Animation event before attack called
	protected virtual void ConfirmAttack()
	{
		if(attackMomentum != 0)
		{
			behavior.motion.ForceThrow(new Vector2((int)behavior.motion.direction, 0) * attackMomentum);
		}

		// Scans again at the moment of impact rather than reusing an earlier scan.
		if(FindTarget())
		{
			// Attack here
			for(int i = 0; i < hitCount; ++i)
			{
				var h = hitDatas[i];
				ApplyDamage(h.collider.gameObject, h.point);
			}
		}	
	}

	protected virtual void PlaySwingSound()
	{
		if(swingSound != null && swingSound.Length > 0)
		{
			swingSound.PlayOneShot();
		}
	}

	protected virtual void PlayHitSound()
	{
		if(hitSound != null && hitSound.Length > 0)
		{
			hitSound.PlayOneShot();
		}
	}
	
	protected virtual void PlayCritSound()
	{
		if(critSound != null && critSound.Length > 0)
		{
			critSound.PlayOneShot();
		}
	}

	// Generate effect when hit
	protected virtual void GenerateEffect(Vector2 hitPos)
	{
		if(hitEffect != null && hitEffect.Length > 0)
		{
			var r = Random.Range(0, hitEffect.Length);
			
			var p = hitEffect[r].Spawn(hitPos, hitEffect[r].transform.localRotation);
			p.transform.localScale = new Vector3((int)behavior.motion.direction, 1f, 1f);
		}
	}
	
	protected virtual void GenerateCritEffect(Vector2 hitPos)
	{
		GameCamera.Instance.Shake(critShakeVector * critShake, 0.3f, 0, false);

		if(critEffect != null && critEffect.Length > 0)
		{
			var r = Random.Range(0, critEffect.Length);
			
			var p = critEffect[r].Spawn(hitPos);
			p.transform.localScale = new Vector3((int)behavior.motion.direction, 1f, 1f);
		}
	}
		
	public virtual bool FindTarget(int layerMask)
	{
		hitCount = Physics2D.LinecastNonAlloc(start.position, end.position, hitDatas, layerMask);
		return HaveTarget;
	}

	public bool FindTarget()
	{
		return FindTarget(behavior.targetFilter.value);
	}

	// Find and apply damage to target
	public virtual bool ApplyDamage(GameObject o, Vector2 hitPos, float scale, Vector3 sourcePos)
	{
		var t = o.GetComponent<Targetable>();
		var m = o.GetComponent<Motion>();
		var r = false;

		if(t)
		{
			if(t.IsDead)
			{
				return false;
			}
			
			var c = IsCritical();
			// A crit multiplies the rolled damage by critDamage, e.g. 10 damage with critDamage 2
			// gives 20.
			var d = GetDamage(scale) * (c ? behavior.stat.modified.critDamage : 1);
			r = t.Hurt(d, hitPos, behavior);
            if(r)
            {
                PlayHitSound();
                GenerateEffect(hitPos);
            
                var hit = new Hit { target = t, damage = d };
                SendMessage("OnAttack", hit, SendMessageOptions.DontRequireReceiver);
            }
            
            // Crit sound, effect and message follow the roll alone, even when Hurt returned false.
            if(c)
            {
                PlayCritSound();
                GenerateCritEffect(hitPos);
                SendMessage("OnCritical", SendMessageOptions.DontRequireReceiver);
            }
		}
		
		if(m)
		{
			// Knockback only follows a successful Hurt, so an object with a Motion but no
			// Targetable is never pushed.
			if(r)
			{
				m.Throw(GetForceVector(hitPos, sourcePos) * GetForce());
			}
		}

		return r;	
	}
	
	public bool ApplyDamage(GameObject o, Vector2 hitPos, float scale)
	{
		return ApplyDamage(o, hitPos, scale, transform.position);
	}
	
	public bool ApplyDamage(GameObject o, Vector2 hitPos)
	{
		return ApplyDamage(o, hitPos, 1);
	}

	// Called by anything
	public virtual void Attack()
	{
		if(GetComponent<Stun>())
		{
			return;
		}

		if(canAttackOnAir || behavior.motion.onGround)
		{
			if(CanAttack)
			{		
				// Setting false restarts the cooldown from cd; damage comes later, when
				// ConfirmAttack runs.
				CanAttack = false;
				PlaySwingSound();

				behavior.Attack();
				SendMessage("OnAttacking", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public virtual void ForceAttack()
	{
		if(GetComponent<Stun>())
		{
			return;
		}
		
		// Unlike Attack, this skips the cooldown and grounded tests, but still needs an idle or
		// walk animation, or being airborne with canAttackOnAir.
		if(behavior.CheckAnimation("idle") || behavior.CheckAnimation("walk")
		|| (canAttackOnAir && !behavior.motion.onGround))
		{		
			CanAttack = false;
			PlaySwingSound();
			behavior.Attack();
			SendMessage("OnAttacking", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual bool CanAttack 
	{ 
		get { return cooldown <= 0 && (behavior.CheckAnimation("idle") || behavior.CheckAnimation("walk")
		|| (canAttackOnAir && !behavior.motion.onGround)); } 
		protected set 
		{
			if(value == false)
			{
				cooldown = cd;
			}
		} 
	}
	public virtual bool isAttacking{ get { return behavior.CheckAnimation("attack"); } }
	public virtual bool HaveTarget { get { return hitCount > 0; } }
}
