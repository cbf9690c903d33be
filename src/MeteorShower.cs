/*
 * Darkens the stage, rains meteors from random points at a fixed height and, after a delay, hurts
 * and burns every living zombie. Perform changes the lighting and plays the animation.
 * ConfirmSkill starts the timed spawning in Update and schedules ApplyDamage, which stops the
 * spawning, deals the damage and restores the saved lighting.
 */
using UnityEngine;
using System;
using AdsIxvoNexExtensions;

public class MeteorShower : PowerSkill
{
	
	public Color ambient;
	public Color unlit;
	public float transTime;
	
	public Vector2 shakeMagnitude;
	public float shakeDuration;
	
	public float damageAfter;
	
	public GameObject meteor;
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
	
	private bool isConfirmed;
	private float _interval;
	
	protected override void Update()
	{
		base.Update();
		
		// Spawning runs only between ConfirmSkill and ApplyDamage. Resetting to zero drops any
		// overshoot, so an interval of 0.2 with 0.15 s frames spawns a meteor every 0.3 s.
		if (isConfirmed) {
			_interval += Time.deltaTime;
			if (_interval >= interval) {
				SpawnMeteor();
				_interval = 0f;
			}
		}
	}
	
	protected override void Perform(object parameter)
	{
		currentAmbient = StageDisplayManager.Instance.ChangeAmbient(ambient, transTime);
		currentUnlit = StageDisplayManager.Instance.ChangeUnlit(unlit, transTime);
		
		ratio = (float)parameter;
		
		behavior.PlayAnimation("skill");
		
		GameCamera.Instance.Shake(shakeMagnitude, shakeDuration, 0f, true);
	}
	
	protected override void ConfirmSkill()
	{
		isConfirmed = true;
		SpawnMeteor();
		CoroutineHelper.DoAfter(this, damageAfter, ApplyDamage);
	}
	
	protected void ApplyDamage()
	{
		isConfirmed = false;
		int hit = 0;
		
		// r maps ratio linearly: minRatio 0.5, maxRatio 2 and ratio 0.5 give 0.5 * 1.5 + 0.5 =
		// 1.25.
		float tmpRatio = maxRatio - minRatio;
		float r = ratio * tmpRatio + minRatio;
		
		// The FireBallWeapon cast inside this loop throws if the caster's weapon is any other
		// type.
		foreach (Zombie zombie in Zombie.zombies) {
			if (!zombie.target.IsDead) {
				// Hurt target
				zombie.target.Hurt((baseDamage + bonusDamage) * r, zombie.transform.position, behavior);
				
				// Burn target
				((FireBallWeapon)behavior.weapon).Burn(zombie.gameObject);
				
				hit++;
			}
		}
		
		FinishSkill(hit);
		
		StageDisplayManager.Instance.ChangeAmbient(currentAmbient, transTime);
		StageDisplayManager.Instance.ChangeUnlit(currentUnlit, transTime);
	}
	
	
	private void SpawnMeteor()
	{
		GameObject _meteor = meteor.Spawn(new Vector2(UnityEngine.Random.Range(minX, maxX), height));
		ExplodingProjectile _projectile = _meteor.GetComponent<ExplodingProjectile>();
		
		Quaternion _rot = new Quaternion();
		// The random z angle is in degrees; an angle of -90 turns the right vector straight down.
		_rot.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(minRot, maxRot));
		_projectile.SetVelocity(_rot * Vector3.right * _projectile.speed);
	}
}
