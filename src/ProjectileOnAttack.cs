/*
 * On each OnAttacking message, makes a pseudo-random roll. On success it spawns a projectile at
 * the weapon's start point that deals damage through the owner's weapon and flies horizontally in
 * the owner's facing direction at the projectile's own speed.
 */
using DG.Tweening;
using UnityEngine;

public class ProjectileOnAttack : MonoBehaviour
{
    public int probability;
    public BasicProjectile projectile;
    public float damageScale;
    public float flatDamage;
    public bool useFlatDamage;

    private DefaultBehavior behavior;
    private PRD _prd;

    private PRD prd
    {
        get
        {
            // Rebuilds the PRD whenever the probability field changes, so edits take effect on the
            // next roll.
            if (_prd == null || _prd.probability != probability)
            {
                _prd = new PRD(probability);
            }
            return _prd;
        }
    }

    private void Start()
    {
        behavior = GetComponent<DefaultBehavior>();
    }

    private void OnAttacking()
    {
        if (prd.isProc)
        {
            GenerateProjectile();
        }
    }

    private void GenerateProjectile()
    {
        var p = projectile.Spawn(behavior.weapon.start.position);
        p.weaponSource = behavior.weapon;

        if (useFlatDamage)
        {
            // Turns a flat amount into a scale relative to the owner's damage stat; for example,
            // damage 60 and flatDamage 30 give 0.5.
            p.damageScale = flatDamage / behavior.stat.modified.damage;
        }
        else
        {
            p.damageScale = damageScale;
        }

        p.SetVelocity(new Vector2((int)behavior.motion.direction, 0) * p.speed);
    }
}
