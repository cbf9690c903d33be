/*
 * Heals the struck character by the weapon owner's damage stat, makes every zombie within radius
 * of it target it, and adds a timed buff carrying the given modifier. Nothing happens if the hit
 * object has no DefaultBehavior; the redirect and the buff are skipped when radius or duration is
 * zero.
 */
using UnityEngine;

public class FeromoneOrb : BasicProjectile
{
    public float radius;
    public float duration;
    public StatModifier modifier;

    protected override void OnHit(GameObject o)
    {
        if (weaponSource == null)
        {
            return;
        }

        var behavior = o.GetComponent<DefaultBehavior>();
        if (behavior != null)
        {
            behavior.target.Heal(weaponSource.behavior.stat.modified.damage);

            if (radius > 0)
            {
                // Squared comparison with <=, so zombies exactly at the radius are included.
                var radiusSquared = radius * radius;
                var p = behavior.GetPosition();
                foreach (var z in Zombie.zombies)
                {
                    var zp = z.GetPosition();
                    if ((zp - p).sqrMagnitude <= radiusSquared)
                    {
                        var gz = z.GetComponent<GenericZombieControl>();
                        gz.forcedTarget = behavior;
                    }
                }
            }

            if (duration > 0)
            {
                var buff = o.AddComponent<Buff>();
                buff.duration = duration;
                buff.modifier = modifier;
            }
        }
    }
}
