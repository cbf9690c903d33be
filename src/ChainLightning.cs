/*
 * On the first hit after the weapon can attack again, this strikes the hit target for baseDamage.
 * It then jumps to the nearest unstruck Targetable within radius, each jump doing (1 - reduction)
 * times the previous damage, until maxChain targets are struck or none is left. Each jump spawns
 * an effect stretched between the two centers; if the chain stops early, a last effect points at a
 * random spot beside the final target.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChainLightning : MonoBehaviour
{
    public float radius;
    public float baseDamage;
    public float reduction;
    public int maxChain;
    public Vector3 offset;
    public GameObject effect;
    public float effectLength;
    public AudioClip effectSound;

    DefaultBehavior behavior;

    bool readyToStrike;
    BasicWeapon.Hit firstHit;
    List<Targetable> struckTargets;
    Collider2D[] hits;

    void Start()
    {
        behavior = GetComponent<DefaultBehavior>();
        readyToStrike = true;
        struckTargets = new List<Targetable>();
        // Holds at most 50 nearby colliders per search; any beyond that are not considered.
        hits = new Collider2D[50];
    }

    void Update()
    {
        // Rearms only once the weapon reports CanAttack, so one chain fires per attack cycle
        // however many hits arrive meanwhile.
        if (!readyToStrike && behavior.weapon.CanAttack)
        {
            readyToStrike = true;
            struckTargets.Clear();
        }
    }

    void OnAttack(BasicWeapon.Hit hit)
    {
        if (readyToStrike)
        {
            Chain(hit.target, baseDamage);
            readyToStrike = false;
        }
    }

    void Chain(Targetable target, float damage)
    {
        Vector3 targetCenter = target.transform.position + offset;
        target.Hurt(damage, targetCenter, behavior);
        struckTargets.Add(target);

        // The count includes the current target, so a maxChain of 3 hurts three targets in all,
        // and 1 or less hurts only the first.
        if (struckTargets.Count < maxChain)
        {
            int count = Physics2D.OverlapCircleNonAlloc(new Vector2(targetCenter.x, targetCenter.y), radius, hits, behavior.targetFilter.value);

            Targetable next = null;
            // min is only read once next is set, so its starting 0 never wins a comparison.
            float min = 0;
            for (int i = 0; i < count; i ++)
            {
                // A collider without Targetable gives null here and is skipped.
                Targetable targetable = hits[i].GetComponent<Targetable>();
                if (targetable == null || struckTargets.Contains(targetable))
                {
                    continue;
                }
                else
                {
                    // Squared distance ranks targets the same as true distance without a square
                    // root.
                    float dist = (targetable.transform.position + offset - targetCenter).sqrMagnitude;
                    if (next == null || dist < min)
                    {
                        next = targetable;
                        min = dist;
                    }
                }
            }

            if (next != null)
            {
                GenerateEffect(targetCenter, next.transform.position + offset);
                // Example: baseDamage 100 and reduction 0.25 give hits of 100, 75 and 56.25.
                Chain(next, damage * (1 - reduction));
            }
            else
            {
                Vector3 position = target.transform.position;
                // The int overload of Random.Range excludes its max, so the x shift is -2, -1, 0
                // or 1; this point uses the target's position without offset.
                position.x += Random.Range(-2, 2);
                GenerateEffect(targetCenter, position);
            }
        }
    }

    void GenerateEffect(Vector3 src, Vector3 dst)
    {
        if (effectSound)
        {
            effectSound.PlayOneShot();
        }

        Vector2 direction = (Vector2)(dst - src);
        GameObject o = effect.Spawn(src);
        // The effect is rotated to the direction's angle and stretched on x by length /
        // effectLength, so a prefab effectLength units long along x spans src to dst.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        o.transform.Rotate(0, 0, angle);
        float length = direction.magnitude;
        o.transform.localScale = new Vector3(length / effectLength, 1, 1);
    }
}
