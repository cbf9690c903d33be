/*
 * Drives a boss enemy that picks each reaction at random: walking, a pool-and-blast attack, an
 * aimed ray attack, or standing still. Decide makes a choice only when ReadyToReact allows it.
 * Pool and DeathRay first raise a warning and act only when it expires: Pool starts the
 * attack_death_carpet animation, and DeathRay aims and fires. ConfirmSkill spawns two pools and a
 * blast around the boss. Whether the attacks are available depends on lkTarget.deathCounter
 * against the thresholds, and a fake-dead state narrows the choices. The companion spawner is
 * started in Init and stopped on death and on destruction.
 */
using UnityEngine;
using System;
using TapTapDash.Compatibility;
using TapTapDash.Framework;

public class LichKingControl : GenericZombieControl
{
    /// <summary>
    /// Decide casts a random int in [lb, 4) to this enum, so the values must stay 0 to 3 in this
    /// order.
    /// </summary>
    private enum LichKingAction
    {
        Walk,
        Pool,
        DeathRay,
        Deciding
    }

    public float xMin;
    public float xMax;
    public GameObject poolOfDarkness;

    public GameObject deathPlosion;
    public AudioClip deathPlosionSound;

    public float poolDuration;
    public float poolScale;
    public float poolDistance;
    public float deathPlosionScale;
    public float deathPlosionRadius;

    public AudioClip deathRaySound;
    public Transform deathRayRoot;
    
    public AbstractZombieSpawner spawner;

    /// <summary>
    /// Minimum lkTarget.deathCounter before Pool may fire; below it the chosen action becomes
    /// standing.
    /// </summary>
    public int poolThreshold;
    public int deathRayThreshold;

    public int deathRageThreshold;
    public float deathRageMultiplier;

    private LichKingTarget lkTarget;

    /// <summary>
    /// One-slot buffer for the blast overlap query, so one blast damages at most one collider.
    /// </summary>
    private Collider2D[] deathPlosionHits;

    protected override void OnDestroy()
    {
        spawner.StopSpawn();
        base.OnDestroy();
    }

    protected override void OnDead()
    {
        Zombie.SleepAll();
        spawner.StopSpawn();
        base.OnDead();
    }

    protected override void Init()
    {
        base.Init();
        lkTarget = zombie.target as LichKingTarget;
        deathPlosionHits = new Collider2D[1];

        // Makes sure the spawner has a ZombieDecorator and copies its growth from
        // BasicZombieSpawner's decorator, then resets and starts spawning.
        ZombieDecorator decorator = spawner.GetComponent<ZombieDecorator>();
        if (decorator == null)
        {
            decorator = spawner.gameObject.AddComponent<ZombieDecorator>();
        }
        decorator.growth = BasicZombieSpawner.Instance.GetComponent<ZombieDecorator>().growth;
        spawner.Reset();
        spawner.StartSpawn();
    }

    protected override void Decide()
    {
        // Set before the ready check, so the fake-dead animator flag follows the target on every
        // call, even when no action is taken.
        zombie.animator.SetBool("fakeDead", lkTarget.isFakeDead);

        if (!zombie.ready)
        {
            return;
        }

        // No new action is chosen while attack_death_carpet is playing on layer 0.
        if (zombie.CheckAnimation("attack_death_carpet", 0))
        {
            return;
        }

        // Integer Random.Range excludes the upper bound. With lb 0 the result is Walk, Pool,
        // DeathRay or Deciding; with lb 2 while fake dead, only DeathRay or standing remain.
        int lb = lkTarget.isFakeDead ? 2 : 0;

        if (ReadyToReact)
        {
            LichKingAction choice = (LichKingAction)UnityEngine.Random.Range(lb, 4);

            switch (choice)
            {
                case LichKingAction.Walk:
                    Walk();
                    break;
                case LichKingAction.Pool:
                    Pool();
                    break;
                case LichKingAction.DeathRay:
                    DeathRay();
                    break;
                case LichKingAction.Deciding:
                    zombie.motion.Stand();
                    break;
            }
        }
    }

    void ConfirmAttack()
    {
        ReadyToReact = false;
    }

    void ConfirmSkill()
    {
        // Pools land at y = 0, poolDistance to each side. For example, at x = 3 with poolDistance
        // 2 they appear at x = 1 and x = 5.
        Vector3 pos = zombie.GetPosition();
        GeneratePool(new Vector3(pos.x + poolDistance, 0, 0));
        GeneratePool(new Vector3(pos.x - poolDistance, 0, 0));
        int hitCount = Physics2D.OverlapCircleNonAlloc(pos, deathPlosionRadius, deathPlosionHits, zombie.targetFilter.value);
        for (int i = 0; i < hitCount; i++)
        {
            Collider2D hit = deathPlosionHits[i];
            // Damage is scaled by deathPlosionScale and applied at the hit collider's bounds
            // centre.
            zombie.weapon.ApplyDamage(hit.gameObject, hit.bounds.center, deathPlosionScale);
        }
        deathPlosionSound.PlayOneShot();
        deathPlosion.Spawn(pos);
    }

    void ConfirmDead()
    {
        // The speed-up applies only while the counter equals deathRageThreshold, not above it. For
        // example, reactTime 1 with multiplier 0.5 becomes 0.5.
        if (!lkTarget.isFakeDead && lkTarget.deathCounter == deathRageThreshold)
        {
            reactTime *= deathRageMultiplier;
        }
    }

    private void Walk()
    {
        Vector3 pos = zombie.GetPosition();
        // Outside [xMin, xMax] the boss walks back inward; inside the range it picks a side by
        // coin flip.
        if (pos.x < xMin)
        {
            zombie.motion.Move(Motion.Direction.Right);
        }
        else if (pos.x > xMax)
        {
            zombie.motion.Move(Motion.Direction.Left);
        }
        else
        {
            if (UnityEngine.Random.value < 0.5f)
            {
                zombie.motion.Move(Motion.Direction.Left);
            }
            else
            {
                zombie.motion.Move(Motion.Direction.Right);
            }
        }
        ReadyToReact = false;
    }

    private void Pool()
    {
        if (lkTarget.deathCounter < poolThreshold)
        {
            zombie.motion.Stand();
            return;
        }
        // The guard is checked again when the warning ends, so a boss that became dead or
        // fake-dead during the delay does not start the attack.
        GiveWarning(() => { if (!lkTarget.isFakeDead && !lkTarget.IsDead) zombie.PlayAnimation("attack_death_carpet"); });
        zombie.motion.Stand();
        ReadyToReact = false;
    }

    void DeathRay()
    {
        if (lkTarget.deathCounter < deathRayThreshold)
        {
            zombie.motion.Stand();
            return;
        }

        GiveWarning(() => {
            if (chasedPlayer != null)
            {

                    Vector3 target = chasedPlayer.GetPosition();
                    Vector3 temp = deathRayRoot.position;
                    // Angle from deathRayRoot to the player, in degrees. When the boss is right of
                    // the target it is mirrored as 180 - deg; for example, a target one unit left
                    // and one up gives 135, stored as 45.
                    float rad = Mathf.Atan2(target.y - temp.y, target.x - temp.x);
                    float deg = rad * Mathf.Rad2Deg;
                    if (zombie.GetPosition().x > target.x)
                    {
                        zombie.motion.Move(Motion.Direction.Left);
                        deg = 180 - deg;
                    }
                    else
                    {
                        zombie.motion.Move(Motion.Direction.Right);
                    }
                    deathRayRoot.rotation = Quaternion.Euler(0, 0, deg);
            }

            // Stand follows the Move, so the boss fires from where it is.
            zombie.motion.Stand();
            zombie.Attack();

            if (deathRaySound)
            {
                deathRaySound.PlayOneShot();
            }
        });
        ReadyToReact = false;
    }

    void GeneratePool(Vector3 pos)
    {
        // Each pool is a spawned Trap lasting poolDuration, whose trap function deals poolScale
        // damage through DrainLife.
        GameObject pod = poolOfDarkness.Spawn(pos);
        Trap trap = pod.GetComponent<Trap>();
        trap.duration = poolDuration;
        trap.trapFunction = DrainLife;
    }

    void DrainLife(GameObject o)
    {
        zombie.weapon.ApplyDamage(o, o.transform.position, poolScale);
    }
}
