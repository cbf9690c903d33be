/*
 * Adds up the damage taken. Each time the running sum reaches damageThreshold, it damages each
 * filtered collider within radius through this object's weapon, spawns a scaled effect and resets
 * the sum.
 */
using UnityEngine;

public class ExplodingBody : MonoBehaviour {
	public LayerMask filter;
	public float damageThreshold;
	public float radius = 1f;
	public float damage;
	public Vector3 effectScale = Vector3.one;
	public GameObject effect;
	public int maxTarget = 50;
	
	private Collider2D[] colliders;
	
	DefaultBehavior behavior;
	float dmgSum;
	
	private void Awake() {
		colliders = new Collider2D[maxTarget];
		
		behavior = GetComponent<DefaultBehavior>();

		dmgSum = 0f;
	}
	
	private void OnHit(Targetable.Hit hit) {
		dmgSum += hit.damage;
		
		if(dmgSum >= damageThreshold) {
			int count = Physics2D.OverlapCircleNonAlloc(transform.position, radius, colliders, filter);
			if(count > 0) {
				for(int i = 0; i < count; i++) {
					GameObject enemy = colliders[i].gameObject;
					if(damage > 0f) {
						behavior.weapon.ApplyDamage(enemy, colliders[i].bounds.center, damage/behavior.stat.modified.damage);
					} else {
						behavior.weapon.ApplyDamage(enemy, colliders[i].bounds.center);
					}
				}
			}

			if(effect) {
				GameObject ge = effect.Spawn(transform.position);
				ge.transform.localScale = effectScale;
			}
			
			// The sum is reset to zero, not carried over: with a threshold of 100, hits of 60 and
			// 70 trigger once and the extra 30 is lost.
			dmgSum = 0f;
		}
	}	
}
