/*
 * A fist that deals weapon damage in two ways. In the Attack state it hits any filtered collider
 * entering its trigger, and on Splash it hits up to maxHit colliders along the line from start to
 * end. Idle and Attack also switch its physics layer.
 */
using UnityEngine;

public class GiantFist : MonoBehaviour {
	public enum State { Idle, Attack }

	public UnityLayer idleLayer;
	public UnityLayer attackLayer;
	public LayerMask filter;
	public BasicWeapon weaponSource;
	public Transform start;
	public Transform end;
	public int maxHit = 1;

	public Transform cachedTransform {
		get; private set;
	}

	private State state;
	private RaycastHit2D[] hits;

	void Awake () {
		Idle();
		cachedTransform = transform;
		hits = new RaycastHit2D[maxHit];
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(state == State.Attack) {
			// The layer index becomes a single-bit mask to test against filter: layer 8 gives 256.
			int layer = 1 << other.gameObject.layer;
			if((layer & filter) != 0) {
				weaponSource.ApplyDamage(other.gameObject, cachedTransform.position, 1f, cachedTransform.position);
			}
		}
	}

	public void Idle() {
		gameObject.layer = idleLayer.LayerIndex;
		state = State.Idle;
	}

	public void Attack() {
		gameObject.layer = attackLayer.LayerIndex;
		state = State.Attack;
	}

	public void Splash() {
		int count = Physics2D.LinecastNonAlloc(start.position, end.position, hits, filter);
		if(count > 0) {
			for(int i = 0; i < count; i++) {
				weaponSource.ApplyDamage(hits[i].collider.gameObject, hits[i].point, 1f, cachedTransform.position);
			}
		}
	}
}
