/*
 * On pickup, records one unit of the gem currency item.
 */
using UnityEngine;

public class GemPickUp : PickUp {
	protected override void OnPickUp(GameObject o) {
		RecordMonitor.AddItem("currency_gem", 1);
	}
}
