/*
 * Every physics step, finds projectiles overlapping either its own collider bounds or a rectangle
 * offset from its position, and reverses those heading toward it. It scales their speed and can
 * rotate them by a random angle. A deflected projectile also gains the deflectTo layers in its hit
 * filter, so it can then strike targets it previously ignored. The sound plays once per step
 * whenever anything overlaps, whether or not it is deflected.
 */
using DG.Tweening;
using UnityEngine;

public class ProjectileDeflector : MonoBehaviour
{
    public LayerMask deflectionFilter;
    public LayerMask deflectTo;
    public float speedScale = 1f;
    public bool random;
    public float minAngle;
    public float maxAngle;
    public bool useCollider;
    public Rect area;
    public AudioClip deflectSound;

    /// <summary>
    /// Reused buffer of 50 results; overlaps beyond that number in one step are not processed.
    /// </summary>
    private Collider2D[] hits;

    private void Awake()
    {
        hits = new Collider2D[50];
    }

    private void FixedUpdate()
    {
        int count = 0;
        if (useCollider)
        {
            var bound = GetComponent<Collider2D>().bounds;
            count = Physics2D.OverlapAreaNonAlloc(bound.min, GetComponent<Collider2D>().bounds.max, hits, deflectionFilter.value);
        }
        else
        {
            var min = (Vector2)transform.position + new Vector2(area.xMin, area.yMin);
            var max = (Vector2)transform.position + new Vector2(area.xMax, area.yMax);
            count = Physics2D.OverlapAreaNonAlloc(min, max, hits, deflectionFilter.value);
        }

        if (count > 0)
        {
            if (deflectSound)
            {
                deflectSound.PlayOneShot();
            }

            for (var i = 0; i < count; i++)
            {
                var p = hits[i].GetComponent<BasicProjectile>();

                var dir = transform.position - p.transform.position;
                // A positive dot product of (deflector minus projectile) with the velocity means
                // the projectile is approaching; ones already moving away are left alone, so each
                // is reversed only once.
                var dot = Vector2.Dot(dir, p.GetComponent<Rigidbody2D>().velocity);

                if (dot > 0)
                {
                    var pv = p.GetComponent<Rigidbody2D>().velocity * -1 * speedScale;
                    
                    if (minAngle != 0 || maxAngle != 0)
                    {
                        // The angle's sign follows pv.x, which mirrors the tilt for leftward and
                        // rightward returns.
                        var angle = UnityEngine.Random.Range(minAngle, maxAngle) * Mathf.Deg2Rad * (pv.x >= 0 ? 1 : -1);
                        var cos = (pv.x * Mathf.Cos(angle) - pv.y * Mathf.Sin(angle));
                        var sin = (pv.x * Mathf.Sin(angle) + pv.y * Mathf.Cos(angle));
                        // Standard 2D rotation; for example, pv (-5, 0) with a 10-degree roll
                        // gives angle -10 degrees and a new velocity of about (-4.92, 0.87).
                        pv = new Vector2(cos, sin);
                    }

                    p.SetVelocity(pv);
                    // Layers are only added to the filter here and never removed.
                    p.filter.value |= deflectTo.value;
                }
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (!useCollider)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(transform.position + (Vector3)area.center, (Vector2)new Vector2(area.width, area.height));
        }
    }
}
