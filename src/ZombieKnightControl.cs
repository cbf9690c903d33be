/*
 * Runs a knight zombie whose attack is a sequence of two swings followed by a spin. AttackPlayer
 * starts the sequence, and animation events call ConfirmAttack and ConfirmSkill. The first
 * ConfirmAttack turns on the swing hit check in FixedUpdate, and the second starts a pull
 * countdown in Decide that ends in the start_spin animation. ConfirmSkill deals the spin damage.
 * While pre_attack plays, Decide tells the animator whether a target stands behind the knight.
 */
using UnityEngine;

public class ZombieKnightControl : GenericZombieControl
{
    public Transform startSpin, endSpin;
    public Transform backStart, backEnd;
    public Transform[] swingPoints;

    public float pullDuration;

    public AudioClip[] swingSounds;
    public AudioClip[] spinSounds;

    /// <summary>
    /// Both buffers hold one entry, so each physics query reports at most one collider.
    /// </summary>
    Collider2D[] spinData = new Collider2D[1];
    RaycastHit2D[] swingData = new RaycastHit2D[1];
    float _pullDuration;
    bool isPulling;
    int confirmAttackCount;

    protected override void Decide()
    {
        // During the pull the knight does nothing else; when the countdown ends the spin begins.
        if (isPulling)
        {
            if (_pullDuration > 0f)
            {
                _pullDuration -= Time.deltaTime;
            }
            else
            {
                isPulling = false;
                zombie.PlayAnimation("start_spin");
            }
        }
        else if (!zombie.weapon.isAttacking &&
            !zombie.CheckAnimation("pre_attack", 0) &&
            !zombie.CheckAnimation("start_spin", 0))
        {
            if (zombie.ready)
            {
                // Only when idle and ready does it choose between attacking, standing through
                // end_spin and chasing.
                bool found = zombie.weapon.FindTarget();

                if (found)
                {
                    AttackPlayer();
                }
                else if (zombie.CheckAnimation("end_spin", 0))
                {
                    zombie.motion.Stand();
                }
                else
                {
                    ChasePlayer();
                }
            }
        }
        else if (zombie.CheckAnimation("pre_attack", 0))
        {
            // Reached while attacking or in pre_attack or start_spin; only pre_attack updates the
            // behind-target flag.
            int count = Physics2D.OverlapAreaNonAlloc(backStart.position, backEnd.position, spinData, zombie.targetFilter.value);
            zombie.animator.SetBool("haveTargetBehind", (count > 0));
        }
    }

    void FixedUpdate()
    {
        // The swing check runs on every physics step while exactly one ConfirmAttack has arrived
        // since the attack began.
        if (confirmAttackCount == 1)
        {
            for (int i = 0; i < swingPoints.Length; ++i)
            {
                Transform start = swingPoints[i];
                // The modulo closes the shape, joining the last swing point back to the first.
                Transform end = swingPoints[(i + 1) % swingPoints.Length];

                int count = Physics2D.LinecastNonAlloc(start.position, end.position, swingData, zombie.targetFilter.value);

                if (count > 0)
                {
                    zombie.weapon.Attack();

                    for (int j = 0; j < count; ++j)
                    {
                        zombie.weapon.ApplyDamage(swingData[j].collider.gameObject, swingData[j].point);
                    }

                    // Only the first segment that finds a target attacks and deals damage in a
                    // given step.
                    break;
                }
            }
        }
    }

    protected override void AttackPlayer()
    {
        zombie.motion.Stand();

        if (delayCooldown <= 0f && zombie.weapon.CanAttack)
        {
            zombie.weapon.Attack();
            // Resetting the count makes the next two ConfirmAttack events start the swing check
            // and then the pull.
            confirmAttackCount = 0;
            ReadyToReact = false;

            GiveWarning();
        }
    }

    void ConfirmAttack()
    {
        confirmAttackCount++;

        // The second call onward starts the pull; the first only plays a swing sound.
        if (confirmAttackCount >= 2)
        {
            isPulling = true;
            _pullDuration = pullDuration;
        }
        else if (swingSounds != null)
        {
            swingSounds.PlayOneShot();
        }
    }

    void ConfirmSkill()
    {
        if (spinSounds != null)
        {
            spinSounds.PlayOneShot(forcePlay: true);
        }

        int count = Physics2D.OverlapAreaNonAlloc(startSpin.position, endSpin.position, spinData, zombie.targetFilter.value);

        if (count > 0)
        {
            // Damage goes to the one collider found, at the centre of its bounds.
            zombie.weapon.ApplyDamage(spinData[0].gameObject, spinData[0].bounds.center);
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;

        for (int i = 0; i < swingPoints.Length; i++)
        {
            var start = swingPoints[i];
            var end = swingPoints[(i + 1) % swingPoints.Length];

            Gizmos.DrawLine(start.position, end.position);
        }

        Gizmos.color = Color.red;

        // The four corners of the spin area's rectangle are built from the two spin transforms.
        Vector2 p1 = new Vector2(startSpin.position.x, endSpin.position.y);
        Vector2 p2 = new Vector2(endSpin.position.x, endSpin.position.y);
        Vector2 p3 = new Vector2(endSpin.position.x, startSpin.position.y);
        Vector2 p4 = new Vector2(startSpin.position.x, startSpin.position.y);

        Gizmos.DrawLine(p1, p2);
        Gizmos.DrawLine(p2, p3);
        Gizmos.DrawLine(p3, p4);
        Gizmos.DrawLine(p4, p1);
    }
}
