/*
 * Replaces the confirm step with an explosion, after a sound and a camera shake. Every collider on
 * the explodeStart–explodeEnd line, on any layer, is sorted into self, same-layer allies or
 * others. Each group is damaged with its own scale.
 */
using UnityEngine;

public class ExplodingWeapon : BasicWeapon
{
	public float friendlyFireScale = 1;
	public float selfFireScale = 1;
	
	public Transform explodeStart;
	public Transform explodeEnd;
	
	protected RaycastHit2D[] multipleHits;
	
	public AudioClip explodeSound;
	
	public float shakeAmount;
	public Vector2 shakeVector;
	public float shakeDuration;
	
	public bool friendlyFire;
	public bool includeSelf;
	
	protected override void Awake()
	{
		base.Awake();
		
		// The explosion keeps up to 50 hits, independent of maxHit.
		multipleHits = new RaycastHit2D[50];
	}
	
	protected override void ConfirmAttack()
	{
		var hitCount = Physics2D.LinecastNonAlloc(explodeStart.position, explodeEnd.position, multipleHits);
		
		if(explodeSound)
		{
			explodeSound.PlayOneShot();
		}
		
		GameCamera.Instance.Shake(shakeVector * shakeAmount, shakeDuration, 0, false);
		
		if(hitCount > 0)
		{
			for(int i = 0; i < hitCount; ++i)
			{
				if(multipleHits[i].collider.gameObject.layer == LayerMask.NameToLayer("Empty"))
				{
					continue;
				}
				
				if(multipleHits[i].collider.gameObject == gameObject)
				{
					if(includeSelf)
					{
						ApplyDamage(multipleHits[i].collider.gameObject, multipleHits[i].point, selfFireScale);
					}
				}
				else if(multipleHits[i].collider.gameObject.layer == gameObject.layer)
				{
					// Colliders on the owner's layer count as allies and are hit only with
					// friendlyFire.
					if(friendlyFire)
					{
						ApplyDamage(multipleHits[i].collider.gameObject, multipleHits[i].point, friendlyFireScale);
					}
				}
				else
				{
					// Others take scale 1; ApplyDamage has no effect on objects without a
					// Targetable.
					ApplyDamage(multipleHits[i].collider.gameObject, multipleHits[i].point);
				}
			}
		}
		
	}
}
