/*
 * Provides a timer-driven enemy brain. Each frame Update counts down a react cooldown and an
 * attack delay, then calls the overridable Decide, which attacks when the weapon finds a target
 * and otherwise chases. Movement choices are rate-limited through ReadyToReact, which arms
 * reactCooldown to reactTime * scale after each act. The chase target is the nearest living entry
 * of Zombie.zombies unless forcedTarget is set, and it is searched again at most once per frame.
 * Warnings show a marker above the unit and run a callback after warningDelay.
 */
using UnityEngine;
using System;
using TapTapDash.Compatibility;
using TapTapDash.Framework;

public class PebbleControl : MonoBehaviour
{
    public float attackDelay = 0.05f;
    // Data
    public float reactTime;
    public float warningDelay;
    
    // Warning
    public GameObject warning;
    public AudioClip warningSound;

    // Fields
    private bool searchNewOne;
    /// <summary>
    /// Cached chase target; searchNewOne forces a fresh search on the next read.
    /// </summary>
    private DefaultBehavior _chasedPlayer;
    public DefaultBehavior forcedTarget;
    protected DefaultBehavior behavior;

    protected float reactCooldown;
    protected float delayCooldown;

    /// <summary>
    /// Speed factor for every timer; it starts at 1, so the first rescale divides by 1.
    /// </summary>
    private float _scale = 1;
    private GameObject _warning;

    protected DefaultBehavior chasedPlayer
    {
        get
        {
            if (forcedTarget == null)
            {
                // Searches again on the first read of each frame, or when the cached target is
                // null or dead. Further reads in the same Decide reuse the result.
                if (searchNewOne || _chasedPlayer == null || _chasedPlayer.target.IsDead)
                {
                    _chasedPlayer = null;

                    // Keeps the living entry with the smallest squared distance to this unit; if
                    // none is alive, the result is null.
                    foreach (Zombie player in Zombie.zombies)
                    {
                        // find not-dying one
                        if (!player.target.IsDead)
                        {
                            if (_chasedPlayer == null)
                            {
                                _chasedPlayer = player;
                            }
                            else
                            {
                                // find closest one
                                Vector3 tempVector1 = player.GetPosition() - behavior.GetPosition();
                                Vector3 tempVector2 = _chasedPlayer.GetPosition() - behavior.GetPosition();
                                if (tempVector1.sqrMagnitude < tempVector2.sqrMagnitude)
                                {
                                    _chasedPlayer = player;
                                }
                            }
                        }
                    }
                    searchNewOne = false;
                }
            }
            else
            {
                _chasedPlayer = forcedTarget;
            }
            return _chasedPlayer;
        }
    }
    public float scale
    {
        get
        {
            return _scale;
        }
        set
        {
            // Remaining cooldowns are rescaled in proportion. For example, 0.4 s left at scale 1
            // becomes 0.8 s when scale is set to 2.
            reactCooldown *= value / _scale;
            delayCooldown *= value / _scale;
            _scale = value;
        }
    }

    #region default
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (behavior.target.IsDead)
        {
            return;
        }

        // Keeps the warning marker one unit above the unit as it moves.
        if (_warning != null)
        {
            _warning.transform.localPosition =
                UIController.Instance.Normalize(_warning, behavior.GetPosition() + new Vector3(0f, 1f, 0f), true);
        }

        if (!ReadyToReact)
        {
            // The decrement stops once reactCooldown reaches zero or less, so the cooldown does
            // not keep falling.
            reactCooldown -= Time.deltaTime;
        }

        switch (behavior.motion.state)
        {
            case Motion.State.Stand:
                if (delayCooldown > 0)
                {
                    delayCooldown -= Time.deltaTime;
                }
                break;
            case Motion.State.Move:
                // Moving re-arms the attack delay every frame. After stopping, the unit must stand
                // for attackDelay * scale seconds before AttackPlayer may swing; for example, 0.05
                // at scale 2 gives 0.1 s.
                delayCooldown = attackDelay * scale;
                break;
        }
        
        Decide();
        // Set after Decide, so the next frame's first chasedPlayer read searches again.
        searchNewOne = true;
    }

    protected virtual void OnDestroy()
    {
        RemoveWarning();
        StopAllCoroutines();
    }

    protected virtual void OnDead()
    {
        RemoveWarning();
    }
    #endregion
    
    protected void GiveWarning(Action callback)
    {
        if (warningSound)
        {
            warningSound.PlayOneShot();
        }

        // Only one marker exists at a time; a warning raised while one is showing reuses it.
        if (_warning == null)
        {
            _warning = UIController.Instance.ShowAndNormalize(warning, behavior.GetPosition() + new Vector3(0f, 1f, 0f), true);
        }

        // After warningDelay the marker is recycled first, then the callback runs if there is one.
        CoroutineHelper.DoAfter(this, warningDelay, () => {
            RemoveWarning();
            if (callback != null)
            {
                callback();
            }
        });
    }

    protected void GiveWarning()
    {
        GiveWarning(null); 
    }

    protected void GiveWarning<T>(Action<T> callback, T argument)
    {
        if (warningSound)
        {
            warningSound.PlayOneShot();
        }

        if (_warning == null)
        {
            _warning = UIController.Instance.ShowAndNormalize(warning, behavior.GetPosition() + new Vector3(0f, 1f, 0f), true);
        }

        // Same as the non-generic form, but DoAfter passes argument through to the callback.
        CoroutineHelper.DoAfter(this, warningDelay, (arg) => {
            RemoveWarning();
            if (callback != null)
            {
                callback(arg);
            }
        }, argument);
    }

    protected void RemoveWarning()
    {
        if (_warning != null)
        {
            _warning.Recycle();
            _warning = null;
        }
    }

    // Pseudo Behaviors
    protected virtual void Init()
    {
        behavior = GetComponent<DefaultBehavior>();
        ReadyToReact = true;
    }

    protected virtual void Decide()
    {
        // FindTarget is called only when behavior.ready is true. While the weapon is attacking, no
        // chase is chosen.
        if (behavior.ready && behavior.weapon.FindTarget())
        {
            AttackPlayer();
        }
        else if(!behavior.weapon.isAttacking)
        {
            ChasePlayer();
        }
    }

    protected virtual void AttackPlayer()
    {
        behavior.motion.Stand();
        // The unit stands on every call, but the swing waits for the post-move delay and for
        // weapon.CanAttack. A swing also arms the react cooldown.
        if (delayCooldown <= 0 && behavior.weapon.CanAttack)
        {
            behavior.weapon.Attack();
            ReadyToReact = false;
        }
    }

    protected virtual void ChasePlayer()
    {
        if (ReadyToReact)
        {
            if (chasedPlayer != null)
            {
                Vector3 targetTemp = chasedPlayer.GetPosition();
                Vector3 myTemp = behavior.GetPosition();

                if (targetTemp.x < myTemp.x)
                {
                    behavior.motion.Move(Motion.Direction.Left);
                }
                else
                {
                    behavior.motion.Move(Motion.Direction.Right);
                }

                ReadyToReact = false;
            }
                // Random Chase
            else
            {
                // Range(0, 30) yields 0 to 29, ten values for each remainder, so standing, left
                // and right are equally likely.
                int choice = UnityEngine.Random.Range(0, 30) % 3;

                switch (choice)
                {
                    case 0:
                        behavior.motion.Stand();
                        break;
                    case 1:
                        behavior.motion.Move(Motion.Direction.Left);
                        break;
                    case 2:
                        behavior.motion.Move(Motion.Direction.Right);
                        break;
                }
                ReadyToReact = false;
            }
        }
    }

    protected virtual void FleePlayer()
    {
        if (ReadyToReact)
        {
            // Moves away from the target's side. With no target it still uses up the reaction and
            // does nothing.
            if (chasedPlayer != null)
            {
                Vector3 targetTemp = chasedPlayer.GetPosition();
                Vector3 myTemp = behavior.GetPosition();

                if (targetTemp.x < myTemp.x)
                {
                    behavior.motion.Move(Motion.Direction.Right);
                }
                else
                {
                    behavior.motion.Move(Motion.Direction.Left);
                }
            }

            ReadyToReact = false;
        }
    }

    // Utility 
    protected bool ReadyToReact
    {
        get
        {
            // Ready once the cooldown is zero or less. Setting it false arms the cooldown; for
            // example, reactTime 0.5 at scale 2 gives 1 second.
            return reactCooldown <= 0;
        }
        set
        {
            if (value)
            {
                reactCooldown = 0;
            }
            else
            {
                reactCooldown = reactTime * scale;
            }
        }
    }
}
