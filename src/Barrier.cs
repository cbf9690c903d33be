/*
 * On pickup, gives the picker a five-second Invulnerable component with the given effects, then
 * publishes a PowerUp mission event.
 */
using UnityEngine;

public class Barrier : PickUp {
	public GameObject effect;
	public GameObject afterEffect;

	protected override void OnPickUp(GameObject o) {
		Invulnerable iv = o.AddComponent<Invulnerable>();
		iv.duration = 5f;
		iv.effect = effect;
		iv.afterEffect = afterEffect;
		MissionManager.Instance.Publish("PowerUp", 1);
	}
}
