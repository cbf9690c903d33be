/*
 * Adds amount to recorded experience on death, on destroy or both, as the two flags select.
 */
using UnityEngine;

public class ExpGiver : MonoBehaviour {
	public bool onDead = false;
	public bool onDestroy = false;

	public int amount;

	private void OnDead() {
		if(onDead) {
			RecordMonitor.AddExp(amount);
		}
	}

	private void OnDestroy() {
		if(onDestroy) {
			RecordMonitor.AddExp(amount);
		}
	}
}
