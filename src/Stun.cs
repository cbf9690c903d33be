using UnityEngine;

/// <summary>
/// Buff that marks a stun with an effect. Only one instance is kept, with the longest duration.
/// </summary>
public class Stun : Buff
{
    public GameObject effect;
    private GameObject _effect;

    /// <summary>
    /// Run at Start, not Awake: AddComponent runs Awake before the caller sets the duration. Every
    /// stun but the first gives its duration to the others and goes; true for such a one.
    /// </summary>
    private bool Merge()
    {
        var pairs = GetComponents<Stun>();
        if (pairs.Length > 1 && pairs[0] != this)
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
            return true;
        }
        return false;
    }

    private void OnDead()
    {
        Dispose();
    }

    protected override void ApplyOnStart()
    {
        if (Merge())
            return;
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
