/*
 * A 2D projectile that damages objects it touches if they pass a layer filter and a self-hit
 * check. It then either recycles at once or, in multi-hit mode, keeps flying and hitting new
 * targets until it has travelled a set distance past its first hit. Trigger entry and collision
 * entry both go through one target check, and OnHit is the hook that subclasses override to
 * replace the weapon damage. The hit list and first hit position are reset on each enable, so a
 * pooled instance starts clean when reused.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BasicProjectile : MonoBehaviour
{
    public LayerMask filter;
    public bool canHitSelf;
    public float speed;
    public BasicWeapon weaponSource;
    public bool useRotation = true;
    public float damageScale = 1;
    public bool destroyOnHit = true;
    public bool multiHit;
    public float multiHitRange;
    public AudioClip hitSound;

    private List<GameObject> hitList;
    /// <summary>
    /// Null until the first multi-hit lands; FixedUpdate measures travel distance from this point.
    /// </summary>
    private Vector3? firstHitPos;

    protected virtual void Awake()
    {
        hitList = new List<GameObject>();
    }

    private void OnEnable()
    {
        hitList.Clear();
        firstHitPos = null;
    }

    private void Update()
    {
        if (useRotation)
        {
            var v = GetComponent<Rigidbody2D>().velocity;
            // Turns the velocity direction into degrees so the sprite faces where it moves; for
            // example, velocity (0, 1) gives 90.
            var r = Mathf.Atan2(v.y, v.x) * 180 / Mathf.PI;
            var q = Quaternion.identity;
            q.eulerAngles = new Vector3(0, 0, r);
            transform.rotation = q;
        }
    }

    private void FixedUpdate()
    {
        if (multiHit && firstHitPos.HasValue)
        {
            var dist = (transform.position - firstHitPos.Value).sqrMagnitude;
            // Compares squared lengths to avoid a square root; with multiHitRange 3 it recycles
            // once the projectile is 9 or more squared units from the first hit.
            if (dist >= multiHitRange * multiHitRange)
            {
                gameObject.Recycle();
            }
        }
    }

    protected virtual void OnHit(GameObject o)
    {
        if (weaponSource != null)
        {
            weaponSource.ApplyDamage(o, transform.position, damageScale);
        }
    }

    private bool IsCorrectTarget(GameObject o)
    {
        // Check for hitself
        if (weaponSource != null && !canHitSelf && weaponSource.gameObject == o)
        {
            return false;
        }

        var layer = 1 << o.layer;

        // Check if we already hit the target
        if (hitList.Contains(o))
        {
            return false;
        }

        // Check for layer
        return ((filter.value & layer) != 0);
    }

    private void ProcessTarget(GameObject target)
    {
        if (IsCorrectTarget(target))
        {
            if (hitSound)
            {
                hitSound.PlayOneShot();
            }

            OnHit(target);

            if (multiHit)
            {
                if (firstHitPos == null)
                {
                    firstHitPos = transform.position;
                }

                // Only multi-hit projectiles remember targets, so each target is damaged once per
                // flight; other projectiles rely on destroyOnHit to stop repeat hits.
                hitList.Add(target);
            }

            if (destroyOnHit)
            {
                gameObject.Recycle();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        ProcessTarget(col.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        ProcessTarget(col.gameObject);
    }

    public void SetVelocity(Vector2 v)
    {
        GetComponent<Rigidbody2D>().velocity = v;
    }
}
