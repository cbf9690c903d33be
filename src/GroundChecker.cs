/*
 * Each physics step, casts a line between two stake transforms against filter and keeps the hits,
 * their count and whether any were found, so other code can test which layers lie underfoot.
 */
using UnityEngine;

public class GroundChecker : MonoBehaviour {
	public Transform stakeA;
	public Transform stakeB;
	public LayerMask filter;

	public RaycastHit2D[] groundData {
		get; private set;	
	}

	public int groundCount {
		get; private set;
	}

	public bool onGround {
		get; private set;
	}

	private void Awake() {
		// Only the first 50 hits of a cast are stored.
		groundData = new RaycastHit2D[50];
		groundCount = 0;
	}

	private void FixedUpdate() {
		groundCount = Physics2D.LinecastNonAlloc(stakeA.position, stakeB.position, groundData, filter.value);
		onGround = groundCount > 0;
	}

	public bool CheckLayer(LayerMask filter) {
		for(int i = 0; i < groundCount; i++) {
			int f = filter.value & (1 << groundData[i].collider.gameObject.layer);
			if(f != 0) {
				return true;
			}
		}

		return false;
	}
}
