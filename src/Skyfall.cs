/*
 * Flies the caster to a set point, then drives it down and, on its first collision, throws back
 * and hurts every living zombie. Perform makes the body kinematic and starts the flight. The
 * tween's completion calls Stomp, which restores physics and sets isStomping, and
 * OnCollisionEnter2D consumes that flag to deal damage once.
 */
using UnityEngine;
using DaikonForge.Tween;
using DaikonForge.Tween.Animation;
using AdsIxvoNexExtensions;

public class Skyfall : PowerSkill
{
	
	public AudioClip flySound, stompSound;
	public GameObject stompEffect;
	
	public Vector3 flyTo;
	public float flyTime;
	public float stompSpeed;
	public float stompForce;
	
	public float minRatio;
	public float maxRatio;
	
	private float ratio;
	
	private bool isStomping;
	
	
	protected override void Perform(object parameter)
	{
		
		ratio = (float)parameter;
		
		behavior.GetComponent<Rigidbody2D>().isKinematic = true;
		
		Fly();
	}
	
	private void Fly()
	{
		if(flySound){
			flySound.PlayOneShot();
		}
		
		transform
		.MoveTo(flyTo)
		.SetDuration(flyTime)
		.SetEasing( TweenEasingFunctions.EaseOutCubic )
		.SetAutoCleanup(true)
		.OnCompleted(this.Stomp)
		.Play();
		
		GameCamera.Instance.Shake(new Vector2(0, 0.2f), 0.3f, 0f, false);
	}
	
	private void Stomp(TweenBase sender)
	{
		behavior.GetComponent<Rigidbody2D>().isKinematic = false;
		behavior.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -stompSpeed);
		this.isStomping = true;
		GetComponent<Bouncer>().enabled = false;
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// Any collision counts, not only the ground. Clearing the flag stops later contacts from
		// hitting again.
		if(isStomping){
			int hit = 0;
			
			float tmpRatio = maxRatio - minRatio;
			float r = ratio * tmpRatio + minRatio;
			foreach (Zombie zombie in Zombie.zombies) {
				if (!zombie.target.IsDead) {
					Vector2 pos = zombie.transform.position;
					// Zombies are pushed toward x 0: stompForce 10 and r 1 throw a zombie at x -3
					// with (10, 5).
					zombie.motion.ForceThrow(new Vector2(stompForce * r * ((pos.x < 0f) ? 1 : -1), 0.5f * stompForce * r));
					zombie.target.Hurt((baseDamage + bonusDamage) * r, zombie.transform.position, behavior);
					
					hit++;
				}
			}
			
			if(stompSound){
				stompSound.PlayOneShot();
			}
			
			if(stompEffect){
				stompEffect.Spawn(transform.position);
			}
			
			GameCamera.Instance.Shake(new Vector2(0, 0.5f), 1f, 0f, false);
			
			isStomping = false;
			
			FinishSkill(hit);
			
			GetComponent<Bouncer>().enabled = true;
		}
	}
}
