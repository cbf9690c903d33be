using UnityEngine;

/// <summary>
/// Buff that marks a stun with an effect. Only one instance is kept, with the longest duration.
/// </summary>
public class Stun : Buff
{
    public GameObject effect;
    private GameObject _effect;

    private void Awake()
    {
        var pairs = GetComponents<Stun>();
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

    private void OnDead()
    {
        Dispose();
    }

    protected override void ApplyOnStart()
    {
        if (effect != null)
        {
            _effect = effect.Spawn(transform.position);
            _effect.transform.parent = transform;
        }
    }

    public override void Dispose()
    {
        // Called without a null check, so this assumes ApplyOnStart spawned an effect.
        _effect.Recycle();
        base.Dispose();
    }
}
