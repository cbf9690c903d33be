/*
 * Melee weapon that sweeps the line between swingStart and swingEnd on each physics step while a
 * swing is active, calling ApplyDamage on hits according to the self and same-layer flags.
 * ConfirmAttack toggles the swing: the first call starts it, and the next ends it with a sound and
 * a camera shake. Update runs the attack cooldown down whenever the weapon cannot attack.
 */
using UnityEngine;

public class SwingWeapon : BasicWeapon {
	
	protected RaycastHit2D[] multipleHits;
	public Transform swingStart;
	public Transform swingEnd;
	public AudioClip explodeSound;
	public float shakeAmount;
	public Vector2 shakeVector;
	public float shakeDuration;
	public bool friendlyFire;
	public bool includeSelf;
	private bool isSwinging;
	
	protected override void Awake() {
		base.Awake();
		// Reusable buffer for LinecastNonAlloc; hits beyond 50 in one cast are dropped.
		multipleHits = new RaycastHit2D[50];
	}
	
	protected override void Update() {
		if (behavior.target.IsDead) return;
		
		if (CanAttack) {
			if (autoAttack) {
				AutoAttack();
			}
		} else {
			cooldown -= Time.deltaTime;
		}
	}
	
	void FixedUpdate() {
		// ApplyDamage is called for every qualifying hit on each physics step while swinging.
		if (isSwinging) Swing();
	}
	
	protected override void ConfirmAttack() {
		if (isSwinging) {
			if (explodeSound) {
				Audio2DExtension.PlayOneShot(explodeSound, false);
			}
			GameCamera.Instance.Shake(shakeVector * shakeAmount, shakeDuration, 0f, false);
			isSwinging = false;
		} else {
			isSwinging = true;
		}
	}
	
	private void Swing() {
		int hits = Physics2D.LinecastNonAlloc(swingStart.position, swingEnd.position, multipleHits);
		if (hits > 0) {
			for (int i = 0; i < hits; i++) {
				// The self check comes first because the wielder shares its own layer and would
				// otherwise fall under friendly fire.
				if (multipleHits[i].collider.gameObject == gameObject) {
					if (includeSelf) {
						// Hurt myself
						ApplyDamage(multipleHits[i].collider.gameObject, multipleHits[i].point);
					}
				} else if (multipleHits[i].collider.gameObject.layer == gameObject.layer) {
					if (friendlyFire) {
						// Hurt same team
						ApplyDamage(multipleHits[i].collider.gameObject, multipleHits[i].point);
					}
				} else {
					// Hurt the opponent team
					ApplyDamage(multipleHits[i].collider.gameObject, multipleHits[i].point);
				}
				
			}
		}
	}
}
