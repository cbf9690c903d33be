/*
 * Forwards its character's gameplay events to RecordMonitor statistics, each kind gated by its own
 * flag. Update tracks horizontal travel, split into grounded and airborne, along with idle
 * stretches and time since last harm. The other methods handle messages such as OnJump, OnHit and
 * OnDead. While the character is dead, the running timers are reset and nothing else is tracked.
 */
using UnityEngine;

public class Recorder : MonoBehaviour
{
    public bool recordDeath;
    public bool recordSpawn;
    public bool recordTravel;
    public bool recordDamage;
    public bool recordCritical;
    public bool recordBlock;
    public bool recordDodge;
    public bool recordUnharmedTime;
    public bool recordHeal;
    public bool recordSkill;

    private DefaultBehavior behavior;
    /// <summary>
    /// Zombies bounced since the character last touched the ground; reset on landing.
    /// </summary>
    private int bounceCombo;
    private float idleTime;
    private Vector3 lastPosition;
    private float unharmedTime;

    private void Start()
    {
        behavior = GetComponent<DefaultBehavior>();

        if (recordSpawn)
        {
            RecordMonitor.RecordSpawn(behavior.characterType);
        }
    }

    private void Update()
    {
        if (behavior.target.IsDead)
        {
            idleTime = 0f;
            unharmedTime = 0f;
            return;
        }

        if (recordTravel)
        {
            if (behavior.motion.onGround)
            {
                bounceCombo = 0;
            }

            // Exact position equality counts as idle; each moving frame reports the idle time
            // accumulated before it, which is zero unless the character had just been standing
            // still.
            if (transform.position == lastPosition)
            {
                idleTime += Time.deltaTime;
            }
            else
            {
                RecordMonitor.RecordIdleTime(idleTime);
                idleTime = 0f;
            }

            // Only horizontal change counts, so purely vertical motion is never recorded as
            // travel.
            var change = Mathf.Abs(transform.position.x - lastPosition.x);
            if (change > 0)
            {
                if (behavior.motion.onGround)
                {
                    RecordMonitor.RecordGroundTravel(change);
                }
                else
                {
                    RecordMonitor.RecordAirTravel(change);
                }
            }

            lastPosition = transform.position;
        }

        if (recordUnharmedTime)
        {
            unharmedTime += Time.deltaTime;
            // Reports the running total every frame, not a per-frame delta; OnHit resets it.
            RecordMonitor.RecordUnharmedTime(unharmedTime);
        }
    }

    private void OnJump()
    {
        if (recordTravel)
        {
            RecordMonitor.RecordJump();
        }
    }

    private void OnBounce(int bouncedZombies)
    {
        if (recordTravel)
        {
            bounceCombo += bouncedZombies;
            RecordMonitor.RecordBounce(bouncedZombies);
            RecordMonitor.RecordBounceCombo(bounceCombo);
        }
    }

    private void OnHit(Targetable.Hit hit)
    {
        if (recordDamage && behavior != null)
        {
            // A hit on a human is recorded as damage taken, and a hit on any other character type
            // as damage dealt.
            if (behavior.characterType == CharacterType.Human)
            {
                RecordMonitor.RecordDamageTaken(hit.damage);
            }
            else
            {
                RecordMonitor.RecordDamageDealt(hit.damage);
            }
        }

        // The timer is reset even when recordDamage is off.
        unharmedTime = 0f;
    }

    private void OnHeal(float amount)
    {
        if (recordHeal)
        {
            RecordMonitor.RecordDamageHealed(amount);
        }
    }

    private void OnCritical()
    {
        if (recordCritical)
        {
            RecordMonitor.RecordCritical();
        }
    }

    private void OnBlock()
    {
        if (recordBlock)
        {
            RecordMonitor.RecordBlock();
        }
    }

    private void OnDodge()
    {
        if (recordDodge)
        {
            RecordMonitor.RecordDodge();
        }
    }

    private void OnSkill(int targetCount)
    {
        if (recordSkill)
        {
            RecordMonitor.RecordSkill(targetCount);
        }
    }

    private void OnDead(DefaultBehavior killer)
    {
        if (recordDeath && killer != null)
        {
            // A human killer records a kill of this character cast to Zombie, which is null if it
            // is not one. Otherwise the death is recorded by killer type, and an extra event with
            // stage, player data, zombie skin, both equipped items and buff count is sent when a
            // player is killed by a zombie during a played stage.
            if (killer.characterType == CharacterType.Human)
            {
                var zombie = behavior as Zombie;
                RecordMonitor.RecordKill(zombie);
            }
            else
            {
                RecordMonitor.RecordDeath(killer.characterType);
                var player = behavior as PlayerBehavior;
                var zombie = killer as Zombie;
                if (player != null && zombie != null && BasicGame.playedStage != null)
                    WelleFen.RecordKilledEvent(BasicGame.playedStage, player.pcData, zombie.skin, player.pcData.GetEquipped(0), player.pcData.GetEquipped(1), GetComponents<Buff>().Length);
            }
        }
    }
}
