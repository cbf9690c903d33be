/*
 * Freezes whatever it hits for the set duration, and mirrors both the hit effect and the freeze
 * effect to the snowball's horizontal travel direction. The freeze effect is offset by the
 * snowball's position relative to the target, so it appears at the impact point. No damage is
 * applied, because the base OnHit is not called.
 */
using UnityEngine;

public class Snowball : BasicProjectile
{
    public GameObject effect;
    public GameObject freezeEffect;
    public float duration;

    protected override void OnHit(GameObject o)
    {
        var rb = GetComponent<Rigidbody2D>();
        // Mathf.Sign returns 1 for zero, so a snowball with no horizontal speed uses the
        // unmirrored scale.
        float sign = Mathf.Sign(rb.velocity.x);
        if (effect != null)
        {
            var e = effect.Spawn(transform.position);
            e.transform.localScale = new Vector3(sign, 1, 1);
        }

        var freeze = o.AddComponent<Freeze>();
        freeze.duration = duration;
        freeze.effect = freezeEffect;
        freeze.effectOffset = transform.position - o.transform.position;
        freeze.effectScale = new Vector3(sign, 1, 1);
    }
}
