/*
 * Every tick seconds, unless the owner's Targetable is dead, finds the colliders on the filter
 * layers within radius. It passes each one to the virtual Apply(target, collider) for subclasses
 * to act on; the base version does nothing.
 */
using UnityEngine;

public class Aura : MonoBehaviour
{
    public float radius = 1;
    public float tick = 0.5f;
    public int maxTarget = 50;
    public LayerMask filter;

    private Targetable targetable;

    Collider2D[] colliders;
    float _tick;

    protected virtual void Awake()
    {
        targetable = GetComponent<Targetable>();
        // The buffer is sized once here, so colliders beyond maxTarget are dropped, and changing
        // maxTarget later has no effect.
        colliders = new Collider2D[maxTarget];
    }

    void Update()
    {
        if (targetable != null && targetable.IsDead)
            return;

        // _tick starts at 0, so the first Apply runs on the first Update.
        if (_tick > 0)
        {
            _tick -= Time.deltaTime;
        }
        else
        {
            Apply();
            _tick = tick;
        }
    }
    void Apply()
    {
        int count = Physics2D.OverlapCircleNonAlloc(transform.position, radius, colliders, filter.value);

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Apply(colliders[i].gameObject, colliders[i]);
            }
        }
    }

    protected virtual void Apply(GameObject target, Collider2D collider)
    {

    }
}
