/*
 * Coin particle that adds its value to the recorded coins on pickup and keeps a static list of its
 * live instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoinParticle : PickUpParticle {
	/// <summary>
	/// Filled in Awake and emptied in OnDestroy, so it holds only instances not yet destroyed.
	/// </summary>
	public static List<CoinParticle> coinParticles = new List<CoinParticle>();

	public int value;

	protected override void Awake() {
		base.Awake();
		coinParticles.Add(this);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		coinParticles.Remove(this);
	}

	protected override void OnPickUp(GameObject o) {
		RecordMonitor.AddCoin(value);
	}
}
