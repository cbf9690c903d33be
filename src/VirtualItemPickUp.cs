/*
 * On pickup, records amount (default one) of the storeId item through RecordMonitor.
 */
using UnityEngine;

public class VirtualItemPickUp : PickUp {
	public string storeId;
	public int amount = 1;
	protected override void OnPickUp(GameObject o) {
		RecordMonitor.AddItem(storeId, amount);
	}
}
