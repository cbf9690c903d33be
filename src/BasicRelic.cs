/*
 * Hands each item event to an optional serialized handler: equip, unequip, update and fixed update
 * each have one. An event whose handler is unset does nothing, and the methods are virtual so
 * subclasses can extend them.
 */
using UnityEngine;
using FullInspector;

public class BasicRelic : BaseScriptableObject, IItemFunctionEquip, IItemFunctionUnequip, IEquippable, IItemFunctionUpdate, IItemFunctionFixedUpdate, IItem {
	[SerializeField]
	IItemFunctionEquip onEquip;

	[SerializeField]
	IItemFunctionUnequip onUnequip;

	[SerializeField]
	IItemFunctionUpdate onUpdate;

	[SerializeField]
	IItemFunctionFixedUpdate onFixedUpdate;

	public virtual void OnEquip(DefaultBehavior user) {
		if(onEquip != null) onEquip.OnEquip(user);
	}

	public virtual void OnUnequip(DefaultBehavior user) {
		// When no unequip handler is set, an equip handler that also implements IEquippable is
		// asked to undo itself instead.
		if(onUnequip != null) onUnequip.OnUnequip(user);
		else if(onEquip is IEquippable) ((IEquippable)onEquip).OnUnequip(user);
	}

	public virtual void OnUpdate(DefaultBehavior user) {
		if(onUpdate != null) onUpdate.OnUpdate(user);
	}


	public virtual void OnFixedUpdate(DefaultBehavior user) {
		if(onFixedUpdate != null) onFixedUpdate.OnFixedUpdate(user);
	}
}
