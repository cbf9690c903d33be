/*
 * On pickup, looks up the chest by chestId in RelicManager.chests and records one of its store
 * item.
 */
using UnityEngine;

public class ChestPickUp : PickUp {
	public int chestId;

	protected override void OnPickUp(GameObject o) {
		ChestData chestData = RelicManager.chests[chestId];
		RecordMonitor.AddItem(chestData.storeId, 1);
	}
}
