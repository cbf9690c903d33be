/*
 * On a dodge, damages each filtered collider within radius through this object's weapon, then
 * spawns a scaled effect. At most maxTarget colliders are hit, because the buffer is sized once in
 * Awake.
 */
using UnityEngine;

public class ExplodeOnDodge : MonoBehaviour {
	public LayerMask filter;
	public float radius = 1f;
	public float damageScale;
	public float flatDamage;
	public bool useFlatDamage;
	public Vector3 effectScale = Vector3.one;
	public GameObject effect;
	public int maxTarget = 50;

	private Collider2D[] colliders;

	DefaultBehavior behavior;

	private void Awake() {
		colliders = new Collider2D[maxTarget];

		behavior = GetComponent<DefaultBehavior>();
	}

	private void OnDodge() {
		int count = Physics2D.OverlapCircleNonAlloc(transform.position, radius, colliders, filter);
		if(count > 0) {
			for(int i = 0; i < count; i++) {
				GameObject enemy = colliders[i].gameObject;
				if(useFlatDamage) {
					// Dividing by the modified damage stat turns flatDamage into a scale factor:
					// 30 with a stat of 10 passes 3.
					behavior.weapon.ApplyDamage(enemy, colliders[i].bounds.center, flatDamage/behavior.stat.modified.damage);
				} else {
					behavior.weapon.ApplyDamage(enemy, colliders[i].bounds.center, damageScale);
				}
			}
		}

		if(effect) {
			GameObject ge = effect.Spawn(transform.position);
			ge.transform.localScale = effectScale;
		}
	}
}
