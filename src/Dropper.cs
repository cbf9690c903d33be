/*
 * Spawns the items chosen by dropData at this object's position on death, on destroy or both, as
 * the flags select. On death, a positive delay defers the spawn through a coroutine.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Common/Dropper")]
public class Dropper : MonoBehaviour {
	public bool onDead = false;
	public bool onDestroy = false;
	public float delay = 0f;
	public DropData dropData;

	private void OnDestroy() {
		if(onDestroy){
			// A coroutine cannot outlive this object, so the drop spawns at once here.
			Spawn();
		}
	}

	private void OnDead() {
		if(onDead) {
			Drop();
		}
	}

	private void Drop() {
		if(delay > 0f) {
			StartCoroutine("CoSpawn");
		} else {
			Spawn();
		}
	}
	
	private void Spawn() {
		foreach(var drop in dropData.GetDrop()) {
			int count = drop.GetCount();

			GameObject dropObj = drop.obj;

			PickUpParticle pickUp = dropObj.GetComponent<PickUpParticle>();

			// A drop carrying a PickUpParticle is spawned once, one unit above the object, and
			// told the count to play. Any other drop is spawned count times.
			if(pickUp) {
				PickUpParticle pickUpObj = pickUp.Spawn(transform.position + Vector3.up);
				pickUpObj.planeRefs = StageDisplayManager.Instance.particlePlanes;
				pickUpObj.Play(count);
			} else {
				for(int i = 0; i < count; i++) {
					dropObj.Spawn(transform.position);
				}
			}
		}
	}

	private IEnumerator CoSpawn() {
		var pausable = gameObject.AddComponent<Pausable>();
		yield return new WaitForSeconds(delay);
		Spawn();
		Destroy(pausable);
	}
}
