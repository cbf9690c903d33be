/*
 * Turns the confirm step into spawning a projectile. GetVelocity aims at the first hit collider's
 * position, or at end when nothing was hit. Subclasses supply FindVelocity for the launch
 * velocity.
 */
using UnityEngine;

public class RangedWeapon : BasicWeapon
{
	public BasicProjectile projectile;
	public Transform origin;
	
	protected virtual Vector2 FindVelocity(Vector2 target)
	{
		// The base aim is a zero velocity.
		return new Vector2();
	}
	
	protected BasicProjectile ProduceProjectile(Vector2 vel)
	{
		// Uses the prefab's own damageScale.
		return ProduceProjectile(vel, origin.position, projectile.damageScale);
	}
	
	protected virtual BasicProjectile ProduceProjectile(Vector2 vel, Vector3 pos, float scale)
	{
		var p = projectile.Spawn<BasicProjectile>(pos);
		p.weaponSource = this;
		p.damageScale = scale;
		p.SetVelocity(vel);
		
		return p;
	}
	
	protected virtual Vector2 GetVelocity(RaycastHit2D targetData)
	{		
		Vector2 v;
		
		if(hitCount > 0 && targetData)
		{
			Vector3 u = targetData.collider.transform.position;
			
			v = FindVelocity(u);
		}
		else
		{
			v = FindVelocity(end.position);
		}
		
		return v;
	}
	
	protected override void ConfirmAttack()
	{
		ProduceProjectile(GetVelocity(hitData));
	}
	
	public override bool CanAttack 
	{ 
		// Unlike the melee check, walking does not allow an attack.
		get { return cooldown <= 0 && (behavior.CheckAnimation("idle")  
		|| (canAttackOnAir && !behavior.motion.onGround)); }
		
		protected set
		{
			base.CanAttack = value;
		}
	}
}
