/*
 * Gives throwVelocity to entering objects whose collider's parent carries both PickUp and
 * Rigidbody2D.
 */
using UnityEngine;

public class PickupChecker : MonoBehaviour {
	public Vector2 throwVelocity;

	void OnTriggerEnter2D(Collider2D col) {
		if(col.transform.parent) {
			var obj = col.transform.parent.gameObject;

			if(obj.GetComponent<PickUp>() && obj.GetComponent<Rigidbody2D>() != null) 
				obj.GetComponent<Rigidbody2D>().velocity = throwVelocity;
		}
	}
}
