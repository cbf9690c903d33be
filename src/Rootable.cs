/*
 * A Buff that attaches effect and, when a qte is set, starts it; a true result ends the buff
 * early. It also ends on OnDead. Dispose recycles the effect and force-ends a running qte.
 */
using UnityEngine;

public class Rootable : Buff
{
    public GameObject effect;
    public QTE qte;

    private GameObject _effect;

    private void Awake()
    {
        var pairs = GetComponents<Rootable>();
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
                    // When merging, the surviving copy's qte also gets at least this copy's
                    // qteDuration and restarts its timing if it is already running.
                    if (buff.qte != null)
                    {
                        if (qte != null)
                        {
                            buff.qte.qteDuration = Mathf.Max(qte.qteDuration, buff.qte.qteDuration);
                        }
                        if (buff.qte.isStarted)
                        {
                            buff.qte.ResetDuration();
                        }
                    }
                }
            }
        }
    }

    void OnDead()
    {
        Dispose();
    }

    protected override void ApplyOnStart()
    {
        _effect = effect.Spawn(transform.position);
        _effect.transform.parent = transform;
        if (qte != null)
        {
            // A qte already running is not started again.
            if (!qte.isStarted)
            {
                qte.StartQTE(Dispose);
            }
        }
    }

    public override void Dispose()
    {
        _effect.Recycle();
        if (qte != null)
        {
            // Only a running qte is force-ended.
            if (qte.isStarted)
            {
                qte.ForceEndQTE();
            }
        }
        base.Dispose();
    }

    /// <summary>
    /// Callback given to StartQTE: a true result ends the buff, while any other result leaves it
    /// running.
    /// </summary>
    void Dispose(object result)
    {
        if ((bool)result)
        {
            Dispose();
        }
    }
}
