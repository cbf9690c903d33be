/*
 * Runs a set of relics on this object's DefaultBehavior. Relics are equipped on Start and
 * unequipped on destroy. While equipped and the target is alive, each non-null relic gets
 * per-frame and per-physics-step callbacks. Empty slots can be filled from the equipped slots the
 * RelicManager holds for the player.
 */
using UnityEngine;

public class EquipRelic : MonoBehaviour {
	public bool autoRetrieve = true;
	public bool equipOnStart = true;
	public BasicRelic[] relicToEquip;
	public int numberOfEquip;

	private DefaultBehavior behavior;
	private bool isEquipped = false;
	
	private void Awake() {
		behavior = GetComponent<DefaultBehavior>();
		if(behavior == null) {
			Destroy(this);
			return;
		}
	}

	private void Start() {
		if(autoRetrieve) {
			if(relicToEquip == null || relicToEquip.Length == 0) {
				// A null or empty array is replaced with numberOfEquip empty slots. A filled array
				// is kept as it is, and its length must be at least numberOfEquip or the loop
				// below indexes past its end.
				relicToEquip = new BasicRelic[numberOfEquip];			
			}

			PlayerBehavior pb = behavior as PlayerBehavior;
			for(int i = 0; i < numberOfEquip; i++) {
				if(relicToEquip[i] == null) {
					RelicInventorySlot slot = RelicManager.GetEquipped(pb.pcData.id, i);
					if(slot != null) {
						relicToEquip[i] = RelicManager.GetRelic(slot).GetRelic(slot.star);
					}
				}
			}
		}

		if(equipOnStart) {
			Equip();
			behavior.target.UpdateHealth();
		}
	}

	private void OnDestroy() {
		if(isEquipped) {
			Unequip();
		}
	}

	private void Update() {
		if(isEquipped && !behavior.target.IsDead && relicToEquip != null) {
			foreach(var relic in relicToEquip) {
				if(relic != null) {
					relic.OnUpdate(behavior);
				}
			}
		}
	}
	
	private void FixedUpdate() {
		if(isEquipped && !behavior.target.IsDead && relicToEquip != null) {
			foreach(var relic in relicToEquip) {
				if(relic != null) {
					relic.OnFixedUpdate(behavior);
				}
			}
		}
	}
	
	public void Equip() {
		if(relicToEquip != null) {
			foreach(var relic in relicToEquip) {
				if(relic != null) {
					relic.OnEquip(behavior);
				}
			}
		}

		isEquipped = true;
	}
	
	public void Unequip() {
		if(relicToEquip != null) {
			foreach(var relic in relicToEquip) {
				if(relic != null) {
					relic.OnUnequip(behavior);
				}
			}
		}
		
		isEquipped = false;
	}
}
