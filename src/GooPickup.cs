/*
 * On pickup, roots the picker for rootDuration with rootEffect; when the picker has a
 * PlayerBehavior, the root also carries a left-right tap QTE with that duration and threshold.
 */
using UnityEngine;

public class GooPickup : PickUp {
	public float rootDuration;
	public GameObject rootEffect;
	public GameObject qteUI;
	public int threshold;

	protected override void OnPickUp(GameObject o) {
		PlayerBehavior pc = o.GetComponent<PlayerBehavior>();
		Rootable root = o.AddComponent<Rootable>();
		root.duration = rootDuration;
		root.effect = rootEffect;
		
		if (pc != null) {
			LeftRightTapQTE qte = new LeftRightTapQTE();
			qte.qteDuration = this.rootDuration;
			qte.qteUI = this.qteUI;
			qte.threshold = this.threshold;
			root.qte = qte;
		}
	}
}
