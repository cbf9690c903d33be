/*
 * Ignores the target and fires at fixedAngle, mirrored when facing left, spread by up to precision
 * degrees.
 */
using UnityEngine;

public class FixedAngleWeapon : RangedWeapon
{
	public float fixedAngle;
	public float precision;
	
	protected override Vector2 FindVelocity(Vector2 target)
	{
		var angle = 0f;
		
		if(behavior.motion.direction == Motion.Direction.Left)
		{
			// Facing left mirrors the angle: fixedAngle 30 becomes 150°.
			angle = 180 - fixedAngle;
		}
		else
		{
			angle = fixedAngle;
		}
		
		angle += UnityEngine.Random.Range(-precision, precision);
		
		angle = angle * Mathf.Deg2Rad;
		
		return new Vector2(Mathf.Cos(angle) * projectile.speed, 
			Mathf.Sin(angle) * projectile.speed);
	}
	
	
	protected override Vector2 GetVelocity(RaycastHit2D targetData)
	{
		return FindVelocity(Vector2.zero);
	}
}
