/*
 * Shakes the camera after each ApplyDamage call, or only after successful hits when onlyWhenHit is
 * set.
 */
using UnityEngine;

public class ShakingWeapon : BasicWeapon
{
	public float shakeAmount;
	public Vector2 shakeVector;
	public float shakeDuration;
	
	public bool onlyWhenHit;
	
	public override bool ApplyDamage (GameObject o, Vector2 hitPos, float scale, Vector3 sourcePos)
	{
		var r = base.ApplyDamage(o, hitPos, scale, sourcePos);
		
		if(r || !onlyWhenHit)
		{
			GameCamera.Instance.Shake(shakeVector * shakeAmount, shakeDuration, 0, false);
		}
		
		return r;
	}
}
