/*
 * Lobs projectiles on the high arc toward the target with random spread; when the target is out of
 * reach it fires at 45° or 135°.
 */
using UnityEngine;

public class MortarWeapon : RangedWeapon
{
	public float precision;
	
	protected override Vector2 FindVelocity(Vector2 target)
	{			
		var gForce = Physics2D.gravity.y * projectile.GetComponent<Rigidbody2D>().gravityScale;
			
		var s2 = projectile.speed * projectile.speed;
		
		var d = target.x - transform.position.x;
		
		var x1 = -gForce * d / s2;
		
		var rad = 0f;
		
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
			// High-arc solution of sin(2θ) = x1: x1 = 0.5 gives 90° - 15° = 75°.
			rad = 90f * Mathf.Deg2Rad - Mathf.Asin(x1) * 0.5f;
		}
		
		rad += UnityEngine.Random.Range(-precision, precision) * Mathf.Deg2Rad;
		
		return new Vector2(Mathf.Cos(rad) * projectile.speed, Mathf.Sin(rad) * projectile.speed);
	}
}
