/*
 * Equipping adds a new ProjectileOnAttack component to the user's object. It copies the
 * probability, the projectile and both damage settings, together with the flag that selects
 * between them.
 */
using FullInspector;
using UnityEngine;

public class AddProjectileOnAttack : IItemFunctionEquip {
	public int probability;
	public BasicProjectile projectile;
	public float damageScale;
	public float flatDamage;
	public bool useFlatDamage;

	public void OnEquip(DefaultBehavior user) {
		var ai = user.gameObject.AddComponent<ProjectileOnAttack>();
		ai.probability = probability;
		ai.projectile = projectile;
		ai.damageScale = damageScale;
		ai.flatDamage = flatDamage;
		ai.useFlatDamage = useFlatDamage;
	}
}
