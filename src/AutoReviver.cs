/*
 * When the owner is hit or blocks while its health is at or below zero, and the cooldown has run
 * out, this revives it. It calls Revive on every Revivable in its children, applies UpdateHealth
 * with healthScale, and adds Invulnerable for invulDuration. It then spawns effect at the owner's
 * x and throws nearby targets away before restarting the cooldown.
 */
using UnityEngine;

public class AutoReviver : MonoBehaviour 
{
	public float cooldown;
	public float healthScale;
	public GameObject effect;
	public float invulDuration = 3;

	DefaultBehavior behavior;
	bool isReady;
	float timer;

	void Start()
	{
		behavior = GetComponent<DefaultBehavior>();
		isReady = true;
		timer = 0;
	}

	void Update()
	{
		// The timer counts down only while not ready, and readiness returns on the frame after it
		// reaches zero or below.
		if(!isReady)
		{
			if(timer > 0)
			{
				timer -= Time.deltaTime;
			}
			else
			{
				isReady = true;
			}
		}
	}
	
	void OnBlock()
	{
		if(behavior.target.CurrentHealth <= 0)
		{
			if(isReady)
			{ 
				Revive();
			}
		}
	}

	void OnHit()
	{
		if(behavior.target.CurrentHealth <= 0)
		{
			if(isReady)
			{ 
				Revive();
			}	
		}
	}

	void Revive()
	{
		var revivables = GetComponentsInChildren(typeof(Revivable));

		foreach (Revivable revivable in revivables) 
		{
			revivable.Revive ();
		}

		behavior.target.UpdateHealth(healthScale);

		Invulnerable iv = behavior.gameObject.AddComponent<Invulnerable>();
		iv.duration = invulDuration;

		if(effect != null)
		{
			// The effect keeps its prefab's y and rotation; only x is moved to the owner.
			GameObject e = effect.Spawn(effect.transform.position,effect.transform.rotation);
			Vector3 ePos = e.transform.position;
			Vector3 pos = behavior.GetPosition();
			ePos.x = pos.x;
			e.transform.position = ePos;
		}

		var colliders = Physics2D.OverlapCircleAll(behavior.GetPosition(),3,behavior.targetFilter.value);
		foreach (Collider2D col in colliders) 
		{
			DefaultBehavior db = col.GetComponent<DefaultBehavior>();
			if(db != null)
			{
				// A target to the right gets +60 x and one to the left -60, with 5 upward;
				// Mathf.Sign gives 1 for zero, so a target at the same x goes right.
				Vector2 push = new Vector2(60 * Mathf.Sign(db.GetPosition().x - behavior.GetPosition().x),5);
				db.motion.ForceThrow(push);
			}
		}

		isReady = false;
		timer = cooldown;
	}
}
