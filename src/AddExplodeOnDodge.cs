/*
 * Equipping adds a new ExplodeOnDodge component to the user's object and copies the radius, layer
 * filter, damage settings, effect and effect scale onto it.
 */
using FullInspector;
using UnityEngine;

public class AddExplodeOnDodge : IItemFunctionEquip {
	public float radius = 1;
	public LayerMask filter;

	public float damageScale;
	public float flatDamage;
	/// <summary>
	/// Both damage values are copied whatever this flag holds, so the flag travels alongside them.
	/// </summary>
	public bool useFlatDamage;

	public GameObject effect;
	public Vector3 effectScale = Vector3.one;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<ExplodeOnDodge>();
		ai.radius = radius;
		ai.filter = filter;
		ai.damageScale = damageScale;
		ai.flatDamage = flatDamage;
		ai.useFlatDamage = useFlatDamage;
		ai.effect = effect;
		ai.effectScale = effectScale;
	}
}
