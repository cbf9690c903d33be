/*
 * Boss movement that removes any slow or root component every physics step and ignores throws.
 * Otherwise it sets horizontal velocity from the speed stat and facing direction, and spawns or
 * clears a walking effect as the boss starts and stops moving.
 */
using UnityEngine;

public class BossMotion : Motion
{
    protected override void FixedUpdate()
    {
        var slow = GetComponent<Slow>();
        if (slow != null)
        {
            slow.Dispose();
        }

        var rootable = GetComponent<Rootable>();
        if (rootable != null)
        {
            rootable.Dispose();
        }

        // Slow and root are removed before this check, so they are cleared even while the boss is
        // dead.
        if (behavior.target.IsDead)
        {
            return;
        }

        var velocity = body.velocity;

        if (!thrown)
        {
            if (jump && behavior.stat.modified.jumpPower > 0)
            {
                velocity.y = behavior.stat.modified.jumpPower;

                if (jumpEffect)
                {
                    jumpEffect.Spawn(transform.position);
                }

                SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
            }
            jump = false;

            // Horizontal velocity is zeroed only when the boss is idle, grounded and not moving
            // vertically, so an idle boss in the air keeps its momentum.
            if (state == State.Idle && onGround && velocity.y == 0)
            {
                velocity.x = 0;
                if (_walkEffect)
                {
                    _walkEffect.Recycle();
                    _walkEffect = null;
                }
            }
            else if (state == State.Move)
            {
                // The direction's integer value scales the speed stat to give a signed horizontal
                // velocity.
                velocity.x = behavior.stat.modified.speed * (int)direction;

                if (walkEffect && !_walkEffect)
                {
                    _walkEffect = walkEffect.Spawn(transform.position);
                    _walkEffect.transform.localScale = transform.localScale;
                    // Parenting makes the walk effect follow the boss until it goes idle and the
                    // effect is recycled.
                    _walkEffect.transform.parent = transform;
                }
            }
        }

        body.velocity = velocity;
    }

    /// <summary>
    /// Throw and ForceThrow both return at once, so knockback never moves the boss.
    /// </summary>
    public override void Throw(Vector2 force)
    {
        return;
    }

    public override void ForceThrow(Vector2 force)
    {
        return;
    }
}
