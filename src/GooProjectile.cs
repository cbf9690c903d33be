/*
 * On terrain, spawns a goo pool and moves it to the projectile's x while keeping the pool's
 * spawned y; on a player, adds a 2-second root. No damage is applied, since the base OnHit is not
 * called.
 */
using UnityEngine;

public class GooProjectile : BasicProjectile
{
    public GameObject gooPool;

    protected override void OnHit(GameObject o)
    {
        if (o.layer == LayerMask.NameToLayer("Terrain"))
        {
            var p = gooPool.Spawn();
            var pos = p.transform.position;
            pos.x = transform.position.x;
            p.transform.position = pos;
        }
        else if (o.layer == LayerMask.NameToLayer("Player"))
        {
            var rootTo = o.AddComponent<Rootable>();
            rootTo.duration = 2f;
        }
    }
}
