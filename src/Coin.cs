/*
 * On pickup, adds this coin's value to the recorded coins.
 */
using UnityEngine;

public class Coin : PickUp {
	public int value;

	protected override void OnPickUp(GameObject o) {
		RecordMonitor.AddCoin(value);	
	}
}
