/*
 * Controls a flying harpy that hovers at flyY, flies to random points between minX and maxX,
 * swoops onto the player and sprays feather darts. Every move is a position tween whose completion
 * callback sets isDeciding. On the next Decide with ReadyToReact, the harpy picks a new action;
 * the first action is always a swoop. The ascend and swoop animation states drive the tweens
 * inside a swoop, and ConfirmAttack spawns darts when the dart animations call it. Bounce stuns
 * the harpy, and game over flies it back to initY and recycles it.
 */
using UnityEngine;
using DaikonForge.Tween;

public class ZombieHarpyControl : GenericZombieControl, Bounceable
{
    /// <summary>
    /// Random.Range with integer bounds 0 and 3 never returns None; None marks the idle state
    /// between actions.
    /// </summary>
    private enum ZombieHarpyAction
    {
        Fly,
        Swoop,
        DartSpray,
        None,
    }

    public LayerMask excludeWhenStun = 0;

    public float minX, maxX;
    public float initY;

    public float flyY;
    public float flySpeed;
    public float swoopSpeed;
    public float stunDuration;

    public BasicProjectile featherDart;
    public int dartCount;

    public float sprayCone;

    public int omniDartCount;

    TweenBase _tween;

    bool isDeciding;
    bool isHit;

    bool isFirstTime;

    Vector3? attackTarget;

    private ZombieHarpyAction currAction;

    /// <summary>
    /// Each read yields a fresh random point at hover height.
    /// </summary>
    Vector3 flyTarget
    {
        get
        {
            return new Vector3(
                    Random.Range(minX, maxX),
                    flyY,
                    0f
                );
        }
    }

    protected override void Init()
    {
        base.Init();
        
        zombie.Exclude();

        // Spawns at a random x on the initY line and flies up to a random hover point.
        Vector3 pos = new Vector3(Random.Range(minX, maxX), initY, 0);
        zombie.cachedTransform.position = pos;

        isDeciding = false;
        isHit = false;
        isFirstTime = true;

        FlyTo(flyTarget);
    }

    protected override void Decide()
    {
        if (currAction == ZombieHarpyAction.Fly || currAction == ZombieHarpyAction.None)
        {
            FacePlayer();
        }
        
        zombie.animator.SetBool("isHit", isHit);

        // At game over the harpy waits for any running tween, moves vertically to initY in half a
        // second and returns itself to the pool, and isDeciding is cleared so no new action
        // starts.
        if (GameController.Instance != null && GameController.Instance.state == GameController.GameState.GameOver)
        {
            if (_tween == null ||
                _tween.State == TweenState.Paused ||
                _tween.State == TweenState.Idle)
            {
                Vector3 targetPos = zombie.GetPosition();
                targetPos.y = initY;

                _tween = Tween.MoveTo(zombie.cachedTransform, targetPos)
                    .SetDuration(0.5f)
                    .SetUpdateType(TweenUpdateType.FixedUpdate)
                    .SetAutoCleanup(true)
                    .OnCompleted((a) =>
                    {
                        gameObject.Recycle();
                    })
                    .Play();

                isDeciding = false;
            }
        }

        // A new action starts only after a flight has ended, which sets isDeciding, and while
        // ReadyToReact is true.
        if (isDeciding && ReadyToReact)
        {
            if (isFirstTime)
            {
                isFirstTime = false;
                currAction = ZombieHarpyAction.Swoop;
            }
            else
            {
                currAction = (ZombieHarpyAction)Random.Range(0, 3);
            }
            
            switch (currAction)
            {
                case ZombieHarpyAction.Fly:
                    FlyTo(flyTarget);
                    break;

                case ZombieHarpyAction.Swoop:
                    Swoop();
                    break;

                case ZombieHarpyAction.DartSpray:
                    // With no player chased there is nothing to aim at, so it flies instead.
                    if (chasedPlayer != null) PrepareToSpray();
                    else FlyTo(flyTarget);
                    break;
            }

            isDeciding = false;
        }
        else if (zombie.CheckAnimation("ascend", 0))
        {
            zombie.Exclude();

            if (_tween == null ||
            _tween.State == TweenState.Paused ||
            _tween.State == TweenState.Idle)
            {
                Vector3 targetPos = zombie.GetPosition();
                // The x offset is the negated horizontal scale, for example a scale of 1 moves it
                // one unit left while climbing.
                targetPos.x = targetPos.x - zombie.cachedTransform.localScale.x;
                targetPos.y = flyY;
                FlyTo(targetPos);
            }
        }
        else if (zombie.CheckAnimation("swoop", 0))
        {
            if (_tween == null ||
            _tween.State == TweenState.Paused ||
            _tween.State == TweenState.Idle)
            {
                // The swoop target is fixed once per swoop at the player's x and a set height;
                // Swoop clears attackTarget so each swoop aims again.
                if (!attackTarget.HasValue && chasedPlayer != null)
                {
                    Vector3 targetPos = chasedPlayer.GetPosition();
                    targetPos.y = -1.72f;

                    attackTarget = targetPos;

                    SwoopTo(attackTarget.Value);
                }
            }
        }
    }

    /// <summary>
    /// Damage is tested on every physics step of the swoop, and isHit is passed to the animator on
    /// the next Decide.
    /// </summary>
    void FixedUpdate()
    {
        if (zombie.CheckAnimation("swoop", 0))
        {
            if (zombie.weapon.FindTarget())
            {
                var hitData = zombie.weapon.hitData;
                zombie.weapon.ApplyDamage(hitData.collider.gameObject, hitData.point);
                isHit = true;
            }
        }
    }

    void OnEnable()
    {
        // The tween is paused when the object is disabled and resumed on enable, so pooled or
        // hidden harpies do not keep moving.
        if (_tween != null && _tween.State == TweenState.Paused)
        {
            _tween.Resume();
        }
    }

    void OnDisable()
    {
        if (_tween != null && _tween.State != TweenState.Idle)
        {
            _tween.Pause();
        }
    }

    protected override void OnDead()
    {
        base.OnDead();

        // On death the body is handed back to the physics simulation instead of tweens.
        zombie.motion.body.isKinematic = false;
    }

    void ConfirmAttack()
    {
        if (zombie.CheckAnimation("attack_dart", 0))
        {
            Vector3 pos = zombie.GetPosition();

            // Uses the position stored by PrepareToSpray as the aim point.
            Vector3 delta = attackTarget.Value - pos;
            float angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;

            // The cone is centred on the aim angle; for example, sprayCone 60, dartCount 4 and aim
            // 0 give angles -30, -10, 10, 30, and the extra 1 degree on the limit keeps the last
            // dart despite float rounding.
            float initAngle = angle - sprayCone * .5f;
            float maxAngle = angle + sprayCone * .5f + 1f;
            float increment = sprayCone / (dartCount - 1);

            SprayDart(initAngle, maxAngle, increment);

            attackTarget = null;
        }
        else if (zombie.CheckAnimation("attack_omni_dart", 0))
        {
            // The end of 360 is excluded, so 8 darts go out every 45 degrees from 0 to 315.
            SprayDart(0f, 360f, 360f / (float)omniDartCount);
        }
    }

    private void FacePlayer()
    {
        if (chasedPlayer != null)
        {
            Vector3 playerPos = chasedPlayer.GetPosition();

            if (playerPos.x < zombie.GetPosition().x)
            {
                zombie.motion.Move(Motion.Direction.Left);
            }
            else
            {
                zombie.motion.Move(Motion.Direction.Right);
            }

            zombie.motion.Stand();
        }
    }

    private void SprayDart(float initAngle, float maxAngle, float increment)
    {
        // Each dart starts at the harpy and moves along the unit vector for its angle at the
        // projectile's own speed.
        for (float angle = initAngle; angle < maxAngle; angle += increment)
        {
            float radians = angle * Mathf.Deg2Rad;
            var projectile = featherDart.Spawn(zombie.GetPosition());
            projectile.weaponSource = zombie.weapon;
            projectile.SetVelocity(new Vector2(Mathf.Cos(radians), Mathf.Sin(radians)) * projectile.speed);
        }
    }

    private void FlyTo(Vector3 targetPos)
    {
        // The duration keeps the speed constant, for example 6 units at flySpeed 3 takes 2
        // seconds.
        _tween = Tween.MoveTo(zombie.cachedTransform, targetPos)
                .SetDuration((targetPos - zombie.GetPosition()).magnitude / flySpeed)
                .SetUpdateType(TweenUpdateType.FixedUpdate)
                .SetAutoCleanup(true)
                .OnCompleted(AfterFly)
                .Play();
    }

    private void SwoopTo(Vector3 swoopTarget)
    {
        _tween = Tween.MoveTo(zombie.cachedTransform, swoopTarget)
                .SetDuration((swoopTarget - zombie.GetPosition()).magnitude / swoopSpeed)
                .SetUpdateType(TweenUpdateType.FixedUpdate)
                .SetAutoCleanup(true)
                .OnCompleted(AfterSwoop)
                .Play();
    }

    private void Swoop()
    {
        FacePlayer();
        // Clearing the target lets the swoop state choose a fresh landing point.
        attackTarget = null;

        zombie.PlayAnimation("attack_swoop");
        isHit = false;
        // No callback here: the next decision waits for the ascend flight's AfterFly.
        GiveWarning();
    }

    private void PrepareToSpray()
    {
        FacePlayer();
        attackTarget = chasedPlayer.GetPosition();

        zombie.PlayAnimation("attack_dart");

        // After the warning, deciding is reopened directly since a spray involves no flight.
        GiveWarning(() => { isDeciding = true; ReadyToReact = false; });
    }

    private void AfterFly(TweenBase sender)
    {
        // The finished tween goes back to the pool, so it no longer tells this flyer's state.
        if (_tween == sender) _tween = null;
        isDeciding = true;
        // None keeps FacePlayer running while the harpy hovers, and clearing ReadyToReact holds
        // the next action until it is set again.
        currAction = ZombieHarpyAction.None;
        ReadyToReact = false;
    }

    private void AfterSwoop(TweenBase sender)
    {
        if (_tween == sender) _tween = null;
        zombie.PlayAnimation("swoop_end");

        zombie.Include();
    }

    public void Bounce()
    {
        zombie.PlayAnimation("stun");
        zombie.Include();
        // Include resets the exclusion, then only the excludeWhenStun layers are excluded during
        // the stun.
        zombie.Exclude(excludeWhenStun);

        CoroutineHelper.DoAfter(this, stunDuration, 
            delegate () {
                // A harpy that died during the stun keeps its death state instead of recovering.
                if (!zombie.target.IsDead)
                {
                    zombie.PlayAnimation("stun_finish");
                    zombie.Exclude();
                }
            }
        );
    }
}
