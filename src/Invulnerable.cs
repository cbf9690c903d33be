/*
 * A Buff that keeps effect attached to the holder while active and spawns afterEffect at its
 * position when it ends.
 */
using UnityEngine;

public class Invulnerable : Buff
{
    public GameObject effect;
    public GameObject afterEffect;

    /// <summary>
    /// The spawned effect, kept so Dispose can recycle it.
    /// </summary>
    GameObject o;

    private void Awake()
    {
        // A later copy removes itself and extends and resets the others to at least its duration.
        var pairs = GetComponents<Invulnerable>();
        if (pairs.Length > 1)
        {
            for (int i = 0; i < pairs.Length; i++)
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

    protected override void ApplyOnStart()
    {
        if (effect)
        {
            o = effect.Spawn(transform.position);
            o.transform.parent = transform;
        }
    }
    public override void Dispose()
    {
        if (o != null)
        {
            o.Recycle();
        }
        // afterEffect is spawned in place and not parented, so it stays where the holder was.
        if (afterEffect)
        {
            afterEffect.Spawn(transform.position);
        }

        base.Dispose();
    }
}
