/*
 * Keeps a character's health and handles its death. Health refills to the modified maximum on
 * enable and regenerates each frame while positive, and a drop to zero or below triggers Dead on
 * the next Update. Hurt applies dodge, invulnerability and resistance before subtracting, then
 * plays a sound and an effect and notifies the behavior and other components through SendMessage.
 * Dead runs once per life: it excludes the behavior, plays its death animation and reports the
 * last damage source as the killer.
 */
using System;
using UnityEngine;

public class Targetable : MonoBehaviour
{
	public class Hit
	{
		public DefaultBehavior target;
		public float damage;
	}

	public float invulTime;
	public AudioClip[] hitSound;
	public AudioClip[] deadSound;
	public GameObject[] hitEffect;

	public DefaultBehavior behavior;
	public float health;
	public bool isDead;
	public event Action<DefaultBehavior> onDead;
	public event Action<float> onHeal;

	protected float _invulTime;
	/// <summary>
	/// This is stored by the three-argument Hurt, so a later death, even one triggered from Update,
	/// credits that source.
	/// </summary>
	protected DefaultBehavior lastDmgSource;

	public virtual bool IsDead { get { return isDead; } }
	public virtual float CurrentHealth { get { return health; } }
	public virtual float MaxHealth { get { return behavior.stat.modified.health; } }

	protected virtual void Awake()
	{
		if (behavior == null)
			behavior = GetComponent<DefaultBehavior>();
	}

	protected virtual void OnEnable()
	{
		isDead = false;
		_invulTime = 0f;
		lastDmgSource = null;
		UpdateHealth();
	}

	protected virtual void Update()
	{
		if (health > 0f)
			Regenerate();
		else if (!isDead)
			Dead();
		if (_invulTime > 0f)
			_invulTime -= Time.deltaTime;
	}

	public void UpdateHealth()
	{
		UpdateHealth(1f);
	}

	public virtual void UpdateHealth(float scale)
	{
		health = MaxHealth * scale;
	}

	public void Regenerate()
	{
		float regeneration = behavior.stat.modified.regeneration;
		if (regeneration != 0f && !isDead)
			health = Mathf.Min(MaxHealth, health + regeneration * Time.deltaTime);
	}

	protected virtual bool Dodge()
	{
		if (UnityEngine.Random.value < behavior.stat.modified.dodge)
		{
			SendMessage("OnDodge", SendMessageOptions.DontRequireReceiver);
			return true;
		}
		return false;
	}

	public virtual bool Hurt(float dmg, Vector2 hitPos, DefaultBehavior source)
	{
		lastDmgSource = source;
		return Hurt(dmg, hitPos);
	}

	public virtual bool Hurt(float dmg, Vector2 hitPos)
	{
		if (IsDead || Dodge())
			return false;
		// During invulnerability a hit still counts and plays its effects, but it deals zero
		// damage and does not restart the timer.
		if (GetComponent<Invulnerable>() || _invulTime > 0f)
			dmg = 0f;
		else
			_invulTime = invulTime;
		// Resistance scales whatever damage is left, so 20 damage at 0.25 resistance takes 15.
		dmg *= 1f - behavior.stat.modified.resistance;
		health -= dmg;
		PlayHitSound();
		GenerateHitEffect(hitPos);
		behavior.Hurt();
		SendMessage("OnHit", new Hit { target = lastDmgSource, damage = dmg }, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public virtual void Heal(float amount)
	{
		if (IsDead)
			return;
		// Healing is capped at maximum health and is refused after death.
		health = Mathf.Min(MaxHealth, health + amount);
		if (onHeal != null)
			onHeal(amount);
		SendMessage("OnHeal", amount, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Dead()
	{
		Dead(lastDmgSource);
	}

	public virtual void Dead(DefaultBehavior killer)
	{
		if (isDead)
			return;
		isDead = true;
		PlayDeadSound();
		behavior.Exclude();
		behavior.PlayAnimation("dead");
		if (onDead != null)
			onDead(killer);
		SendMessage("OnDead", killer, SendMessageOptions.DontRequireReceiver);
	}

	public void PlayHitSound()
	{
		if (hitSound != null && hitSound.Length > 0)
			hitSound.PlayOneShot();
	}

	protected virtual void PlayDeadSound()
	{
		if (deadSound != null && deadSound.Length > 0)
			deadSound.PlayOneShot();
	}

	public void GenerateHitEffect(Vector2 hitPos)
	{
		if (hitEffect != null && hitEffect.Length > 0)
			hitEffect[UnityEngine.Random.Range(0, hitEffect.Length)].Spawn(hitPos);
	}
}
