/*
 * Aura that hands each target found to the owner's weapon, cast to FireBallWeapon, to be burned.
 */
using UnityEngine;

public class BurnAura : Aura
{
    DefaultBehavior behavior;

    protected override void Awake()
    {
        // Runs the base first so the collider buffer exists before any Apply.
        base.Awake();

        behavior = GetComponent<DefaultBehavior>();
    }

    protected override void Apply(GameObject target, Collider2D collider)
    {
        ((FireBallWeapon)behavior.weapon).Burn(target);
    }
}
