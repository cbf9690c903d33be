/*
 * While a collider carrying ZombieChargerControl stays in this trigger, its isForceChase is set
 * true; leaving the trigger clears it.
 */
using UnityEngine;

public class ZombieChargerChecker : MonoBehaviour {
	public ZombieChargerChecker ()
	{
	}

	void OnTriggerStay2D(Collider2D other) {
		ZombieChargerControl zcc = other.GetComponent<ZombieChargerControl>();
		if (zcc != null) {
			zcc.isForceChase = true;
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		ZombieChargerControl zcc = other.GetComponent<ZombieChargerControl>();
		if (zcc != null) {
			zcc.isForceChase = false;
		}
	}
}
