/*
 * Damage-over-time Buff that deals dot * 0.5 every 0.5 s to the Targetable on its object, so dot
 * is damage per second: dot 8 gives 4 per tick. A spawned effect is parented to the object and
 * recycled on Dispose.
 */
using UnityEngine;

public class Burning : Buff {

    public GameObject burningEffect;
    public float dot;

    Targetable target;
    GameObject o;

    float burnTimer;

    /// <summary>
    /// When another Burning already exists, this new one destroys itself. It raises the others'
    /// duration and dot to the larger values and restarts their countdown.
    /// </summary>
    void Awake() {
        var buffs = GetComponents<Burning>();

        for (int i = 0; i < buffs.Length; i++) {
            var burn = buffs [i];
            
            if (buffs.Length > 1) {
                if (burn == this) {
                    Destroy(burn);
                    continue;
                }

                burn.duration = Mathf.Max(duration, burn.duration);
                burn.dot = Mathf.Max(dot, burn.dot);
                burn.Reset();
            }
        }

        target = GetComponent<Targetable>();
        if (target == null)
            Destroy(this);
        else
            burnTimer = 0.5f;
    }

    protected override void ApplyOnUpdate()
    {
        burnTimer -= Time.deltaTime;
        if (burnTimer <= 0f) {
            Burn();
            burnTimer = 0.5f;
        }
    }

    void Burn() {
        if (target != null && !target.IsDead) {
            // The cast throws unless source is a DefaultBehavior or null.
            target.Hurt(dot * 0.5f, transform.position, (DefaultBehavior)source);
        }
    }

    protected override void ApplyOnStart()
    {
        o = burningEffect.Spawn();
        o.transform.parent = transform;
        o.transform.localPosition = burningEffect.transform.localPosition;
    }

    public override void Dispose()
    {
        o.Recycle();
        base.Dispose();
    }
}
