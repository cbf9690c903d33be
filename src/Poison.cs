/*
 * A Buff that hurts the Targetable on its object by strength times current health, first after 1
 * second and then every 0.5 seconds, credited to source. Because it uses current health, hits
 * shrink: strength 0.1 on 200 health deals 20, then 18.
 */
using UnityEngine;

public class Poison : Buff
{
    public GameObject poisonEffect;
    public float strength;

    Targetable target;
    GameObject _effect;
    float timer;

    void Awake()
    {
        var pairs = GetComponents<Poison>();
        // A later copy removes itself and extends and resets the others to at least its duration.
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

        target = GetComponent<Targetable>();
        // Without a Targetable there is nothing to hurt, so the component removes itself.
        if (target == null)
        {
            Destroy(this);
        }
        else
        {
            timer = 1;
        }
    }

    protected override void ApplyOnUpdate()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            ApplyDamage();
            timer = 0.5f;
        }
    }

    private void ApplyDamage()
    {
        if (target != null && !target.IsDead)
        {
            // source is cast to DefaultBehavior to name the attacker.
            target.Hurt(target.CurrentHealth * strength, transform.position, (DefaultBehavior)source);
        }
    }

    protected override void ApplyOnStart()
    {
        _effect = poisonEffect.Spawn();
        _effect.transform.parent = transform;
        // The effect keeps the prefab's own local position under this object.
        _effect.transform.localPosition = poisonEffect.transform.localPosition;
    }
    public override void Dispose()
    {
        _effect.Recycle();
        base.Dispose();
    }
}
