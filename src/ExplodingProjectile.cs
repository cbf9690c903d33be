/*
 * On hit, spawns an explosion effect, shakes the camera, raises onExplode, and then damages every
 * collider within radius times scale of the projectile. The damage multiplier falls linearly from
 * centerScale at the centre to rimScale at the edge unless constantDamage is set. skipLayer
 * excludes layers outright. The weapon owner, and objects on the owner's layer, are damaged only
 * when includeSelf or friendlyFire allow it. The object that was struck gets no special treatment;
 * it is damaged only if it lies inside the circle.
 */
using DG.Tweening;
using UnityEngine;

public class ExplodingProjectile : BasicProjectile
{
    public GameObject explosionEffect;
    public bool followDamageScale;
    public float radius = 1f;
    public float scale = 1f;
    public float centerScale = 1f;
    public float rimScale;
    public bool constantDamage;
    public float shakeMagnitude = 0.125f;
    public bool friendlyFire;
    public bool simpleDistance = true;
    public bool includeSelf;
    public LayerMask skipLayer;

    public System.Action<Vector3> onExplode;

    private float scaleDiff;
    /// <summary>
    /// Reused buffer of 50 results; any overlaps beyond 50 in one explosion are not damaged.
    /// </summary>
    private Collider2D[] explosionTarget;

    protected override void Awake()
    {
        base.Awake();
        // Computed once in Awake, so later changes to centerScale or rimScale do not change the
        // falloff.
        scaleDiff = rimScale - centerScale;
        explosionTarget = new Collider2D[50];
    }

    protected override void OnHit(GameObject o)
    {
        if (explosionEffect)
        {
            var e = explosionEffect.Spawn(transform.position);
            if (followDamageScale)
            {
                e.transform.localScale = new Vector3(scale, scale, 1);
            }
            else
            {
                e.transform.localScale = Vector3.one;
            }
        }

        GameCamera.Instance.Shake(new Vector2(1f, 1f) * shakeMagnitude * scale, 0.3f);

        if (onExplode != null)
        {
            onExplode(transform.position);
        }

        if (weaponSource != null)
        {
            var count = Physics2D.OverlapCircleNonAlloc(transform.position, radius * scale, explosionTarget);

            for (var i = 0; i < count; i++)
            {
                GameObject target = explosionTarget[i].GetComponent<Collider2D>().gameObject;

                // dist feeds a penalty p = dist / (radius * scale), clamped to 0..1, and the
                // multiplier is centerScale + p * (rimScale - centerScale); for example, radius 2,
                // scale 1.5 and dist 1.5 give p 0.5, and with centerScale 1 and rimScale 0 that
                // gives 0.5.
                float dist = 0;

                if (simpleDistance)
                {
                    var position = target.transform.position;
                    // With simpleDistance only the horizontal offset counts, so a target directly
                    // above the centre takes full centre damage.
                    dist = Mathf.Abs(position.x - transform.position.x);
                }
                else
                {
                    dist = (target.transform.position - transform.position).magnitude;
                }

                // Get damage penalty
                float p = constantDamage ? 0 : Mathf.Clamp(dist / (radius * scale), 0, 1);

                // Calculate damage multiplier
                float total = centerScale + (p * scaleDiff);

                var targetLayer = 1 << target.layer;

                if ((targetLayer & skipLayer.value) == 0)
                {
                    // The self check comes before the layer comparison because the owner always
                    // shares its own layer and would otherwise count as friendly fire.
                    if (target == weaponSource.gameObject) // Self cast
                    {
                        if (includeSelf)
                        {
                            weaponSource.ApplyDamage(target, target.transform.position, damageScale * total, transform.position);
                        }
                    }
                    else if (target.layer == weaponSource.gameObject.layer) // Friendly fire
                    {
                        if (friendlyFire)
                        {
                            weaponSource.ApplyDamage(target, target.transform.position, damageScale * total, transform.position);
                        }
                    }
                    else // Enemy
                    {
                        weaponSource.ApplyDamage(target, target.transform.position, damageScale * total, transform.position);
                    }
                }
            }
        }
    }
}
