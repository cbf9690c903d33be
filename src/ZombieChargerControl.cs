/*
 * Drives a charging zombie that snorts, waits out a warning, then runs in a straight line until it
 * meets a wall. At the wall it stops, shakes the camera and plays a bang, then turns around for
 * the next charge. Move picks a direction and arms the run through GiveWarning. Decide keeps the
 * run going each frame and attacks targets it meets on the way. After a wall stop, Decide
 * schedules the next Move after reactTime, and the isTouchWall flag blocks Decide entirely until
 * Move clears it.
 */
using UnityEngine;

public class ZombieChargerControl : GenericZombieControl
{
    private Motion.Direction direction;
    private bool isTouchWall;
    public float firstReactTime;
    public bool isForceChase;
    public AudioClip snortSound;
    public AudioClip bangSound;
    bool isMoving;


    protected override void Init ()
    {
        base.Init();
        isTouchWall = false;
        // The first charge starts firstReactTime seconds after spawning; until then isMoving is
        // false and Decide only checks for attacks and walls.
        CoroutineHelper.DoAfter(this, firstReactTime, this.Move);

    }

    protected override void Decide ()
    {
        if (!isTouchWall)
        {
            if (zombie.weapon.CanAttack && zombie.motion.state == Motion.State.Move)
            {
                // Attacks only while the motion is actually moving sideways; ConfirmAttack is sent
                // to other components on this object, and none is required to receive it.
                if (zombie.motion.velocity.x != 0 && zombie.weapon.FindTarget())
                {
                    zombie.weapon.Attack();
                    this.SendMessage("ConfirmAttack", SendMessageOptions.DontRequireReceiver);
                }
            }

            if (isMoving) zombie.motion.Move(direction);


            if (!isForceChase) {
                // Force-chasing chargers skip this wall test, so they never enter the stopped
                // state below.
                isTouchWall = zombie.weapon.FindTarget(1 << LayerMask.NameToLayer("Wall"));
                if (isTouchWall) {
                    zombie.motion.Stand();
                    zombie.PlayAnimation("hit");

                    GameCamera.Instance.Shake(new Vector2(0.1f, 0f), 0.3f, 0f, false);
                    GameCamera.Instance.ShakeRotation(1f, 0.3f, 0f, false);

                    bangSound.PlayOneShot();
                    // The wall stop is a pause, not an end: after reactTime, Move clears
                    // isTouchWall and launches the next charge.
                    CoroutineHelper.DoAfter(this, reactTime, this.Move);
                    isMoving = false;
                }
            }
        }
    }

    private void Move()
    {
        // With the target dead, isTouchWall is left as it was, so a charger stopped at a wall
        // stays still.
        if (zombie.target.IsDead)
        {
            return;
        }

        isTouchWall = false;

        if (isForceChase && chasedPlayer != null)
        {
            Vector3 playerPos = chasedPlayer.GetPosition();
            Vector3 pos = zombie.GetPosition();

            if (playerPos.x < pos.x)
            {
                direction = Motion.Direction.Left;
            }
            else
            {
                direction = Motion.Direction.Right;
            }
        }
        else
        {
            // Outside a forced chase the charger reverses its last direction, for example Left
            // becomes Right after a wall stop; any other value picks a side with equal odds.
            switch (direction)
            {
                case Motion.Direction.Left:
                    direction = Motion.Direction.Right;
                    break;

                case Motion.Direction.Right:
                    direction = Motion.Direction.Left;
                    break;

                default:
                    direction = (Random.value <= 0.5f) ? Motion.Direction.Left : Motion.Direction.Right;
                    break;
            }
        }

        // Moving and then standing sets the facing toward the new direction without starting the
        // run.
        zombie.motion.Move(direction);
        zombie.motion.Stand();
        this.snortSound.PlayOneShot();

        // The run only begins once the warning finishes and its callback sets isMoving.
        GiveWarning(() => { isMoving = true; });
    }
}
