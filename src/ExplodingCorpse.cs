/*
 * A Buff that acts when it receives OnDead. It spawns explosionEffect, plays explosionSound and
 * shakes the camera by shakeMagnitude on both axes. It then hurts every living Targetable within
 * radius on the filter layers, with damage scaled linearly from centerScale at the center to
 * rimScale at radius.
 */
using UnityEngine;

public class ExplodingCorpse : Buff
{
    public float damage;
    public float radius;
    public float centerScale = 1;
    public float rimScale;
    public LayerMask filter;

    public GameObject explosionEffect;
    public AudioClip explosionSound;
    public float shakeMagnitude;

    public bool simpleDistance = true;
    public bool constantDamage = false;

    private void Awake()
    {
        // A later copy removes itself and extends and resets the others to at least its duration.
        var pairs = GetComponents<ExplodingCorpse>();
        for (int i = 0; i < pairs.Length; i++)
        {
            if (pairs.Length > 1)
            {
                var buff = pairs[i];
                if (buff == this)
                {
                    Destroy(buff);
                }
                else
                {
                    buff.duration = Mathf.Max(duration, buff.duration);
                    buff.Reset();
                }
            }
        }
    }

    private void OnDead()
    {
        if (explosionEffect)
        {
            GameObject effect = explosionEffect.Spawn(transform.position);

            effect.transform.localScale = Vector3.one;
        }
        if (explosionSound)
        {
            explosionSound.PlayOneShot();
        }

        GameCamera.Instance.Shake(new Vector2(1f, 1f) * shakeMagnitude, 0.3f);

        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, radius, filter.value);

        float deltaScaled = rimScale - centerScale;

        for (int i = 0; i < hits.Length; i++)
        {
            Collider2D hit = hits[i];

            float distance = 0;
            // With simpleDistance only the horizontal gap counts, so height difference does not
            // reduce damage.
            if (simpleDistance)
            {
                Vector3 deltaPos = hit.transform.position;
                distance = Mathf.Abs(deltaPos.x - transform.position.x);
            }
            else
            {
                distance = (hit.transform.position - transform.position).magnitude;
            }

            // Example: radius 4, distance 2, centerScale 1, rimScale 0.5 give lerp 0.5 and scale
            // 0.75, so damage 10 deals 7.5; constantDamage keeps lerp at 0 and so always
            // centerScale.
            float lerp = constantDamage ? 0 : Mathf.Clamp(distance / radius, 0, 1);

            float scale = centerScale + lerp * deltaScaled;

            Targetable target = hit.GetComponent<Targetable>();
            if (target != null && !target.IsDead)
            {
                // Without a source the hurt carries no attacker; otherwise source is cast to
                // DefaultBehavior.
                if (source == null)
                    target.Hurt(damage * scale, hit.transform.position);
                else
                    target.Hurt(damage * scale, hit.transform.position, (DefaultBehavior)source);
            }
        }
    }
}
