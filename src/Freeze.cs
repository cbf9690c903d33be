/*
 * A Buff that freezes a living DefaultBehavior. On start it adds a Speed modifier, halts the
 * animator and sets its freeze flag, disables PlayerControl and GenericZombieControl, tints the
 * sprite and attaches effect. Each update restores the flag and tint, and Dispose undoes each
 * step. Dispose also runs when the target dies, through onDead.
 */
using UnityEngine;

public class Freeze : Buff
{
    public Color freezeColor = Color.blue;
    public GameObject effect;
    public Vector2 effectOffset;
    public Vector3 effectScale;
    private DefaultBehavior behavior;
    private Animator animator;
    private PlayerControl pc;
    private GenericZombieControl gzc;
    private SpriteRenderer spriteR;
    private StatModifier modifier;
    private GameObject _effect;
    /// <summary>
    /// A second Freeze on the object extends and resets the earlier one to at least its own
    /// duration and removes itself.
    /// </summary>
    private void Awake()
    {
        var pairs = GetComponents<Freeze>();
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
        behavior = GetComponent<DefaultBehavior>();
        // On an object without DefaultBehavior, or whose target is already dead, the component
        // removes itself.
        if (behavior == null)
        {
            Destroy(this);
        }
        else
        {
            if (!behavior.target.IsDead)
            {
                animator = behavior.animator;
                pc = behavior.GetComponent<PlayerControl>();
                gzc = behavior.GetComponent<GenericZombieControl>();
                spriteR = behavior.sprite.GetComponent<SpriteRenderer>();
                // Subscribed so the freeze ends if the target dies; Dispose unsubscribes.
                behavior.target.onDead += DisposeOnDead;
            }
            else
                Destroy(this);
        }
    }

    private void DisposeOnDead(DefaultBehavior killer)
    {
        Dispose();
    }

    protected override void ApplyOnStart()
    {
        // A Speed modifier of func Rep, amount 0 and priority 2; the same object is kept so
        // Dispose removes exactly it.
        modifier = new StatModifier
        {
            amount = 0,
            stat = StatModifier.Stat.Speed,
            func = StatModifier.Func.Rep,
            priority = 2
        };
        behavior.stat.AddModifier(modifier);
        if (animator != null)
        {
            // Speed 0 stops the animator advancing until Dispose sets it back to 1.
            animator.speed = 0f;
            animator.SetBool("freeze", true);
            animator.Play("Effect.freeze");
        }
        if (pc != null)
        {
            pc.enabled = false;
        }
        if (gzc != null)
        {
            gzc.enabled = false;
        }
        if (spriteR != null)
        {
            spriteR.color = freezeColor;
        }

        if (effect != null)
        {
            _effect = effect.Spawn();
            _effect.transform.localScale = effectScale;
            _effect.transform.parent = transform;
            _effect.transform.localPosition = effectOffset;
        }
    }

    /// <summary>
    /// Setting the flag and tint on every update undoes any change other code makes to them during
    /// the freeze.
    /// </summary>
    protected override void ApplyOnUpdate()
    {
        if (animator != null)
        {
            animator.SetBool("freeze", true);
        }
        if (spriteR != null)
        {
            spriteR.color = freezeColor;
        }
    }

    public override void Dispose()
    {
        behavior.target.onDead -= DisposeOnDead;
        behavior.stat.RemoveModifier(modifier);
        if (animator != null)
        {
            animator.speed = 1f;
            animator.SetBool("freeze", false);
        }
        if (pc != null)
        {
            pc.enabled = true;
        }
        if (gzc != null)
        {
            gzc.enabled = true;
        }
        if (spriteR != null)
        {
            // The sprite returns to white, not to whatever color it had before the freeze.
            spriteR.color = Color.white;
        }

        if (_effect != null)
            _effect.Recycle();
        // The base Dispose runs last, after every change made here is undone.
        base.Dispose();
    }
}
