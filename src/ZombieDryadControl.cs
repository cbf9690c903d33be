/*
 * Runs a burrowing plant zombie that alternates between two fixed x positions and lays a row of
 * vines that thrust up along its path. Init spawns the vines once and makes the first appearance.
 * While the zombie is up, Decide attacks until a burrow timer runs out, and a hit shortens that
 * wait through a flee timer. Burrow hides the zombie and hands control to the riser, whose
 * callback waits a second and calls ComeUp again, so Burrow and ComeUp form an endless cycle.
 * OnDead and OnDestroy stop the cycle and dispose of the vines.
 */
using UnityEngine;
using System.Linq;
using DaikonForge.Tween;

public class ZombieDryadControl : GenericZombieControl
{
    public float minPos, maxPos;

    public float burrowAfter, fleeAfter;

    public Vine vine;
    public float minVinePos, maxVinePos;
    public int vineCount;
    public float thrustInterval;

    public float hardenAfter;

    public GameObject shadow;

    float burrowTimer, fleeTimer;
    Vector3 targetPos;
    bool needToFlee;
    GroundRiser riser;
    Vine[] vines;
    Vine specialVine;

    Collider2D cachedCollider;

    protected override void Init()
    {
        base.Init();

        riser = GetComponent<GroundRiser>();
        // Starts hidden at the riser's buried offset and with ready false, so Decide does nothing
        // until ready is set.
        zombie.sprite.localPosition = riser.buriedPos;
        zombie.ready = false;

        vines = new Vine[vineCount];

        // Vines are spread evenly from minVinePos to maxVinePos inclusive, for example min -6, max
        // 6 and 5 vines give a spacing of 3 and positions -6, -3, 0, 3, 6.
        float distance = (maxVinePos - minVinePos) / (vineCount - 1);
        Vector3 pos = transform.position;
        
        int idx = 0;
        // Each position is computed from the index, so exactly vineCount vines are placed.
        for (float x = minVinePos; idx < vineCount; x = minVinePos + distance * idx)
        {
            pos.x = x;
            vines[idx] = vine.Spawn(pos);
            vines[idx].weaponSource = zombie.weapon;
            idx++;
        }

        cachedCollider = GetComponent<Collider2D>();

        GetNewPos();
        ComeUp();
    }

    protected override void Decide()
    {
        if (zombie.ready)
        {
            // The burrow timer runs only while the zombie is up and ready; reaching burrowAfter
            // triggers a move to the other side.
            burrowTimer += Time.deltaTime;

            if (needToFlee)
            {
                fleeTimer += Time.deltaTime;
            }

            // Once a hit has started the flee timer and it reaches fleeAfter, the burrow timer is
            // forced to its limit so the zombie burrows this frame.
            if (fleeTimer >= fleeAfter)
            {
                burrowTimer = burrowAfter;
            }

            if(burrowTimer >= burrowAfter)
            {
                // The new position is chosen before burrowing because ComeUp, reached later
                // through the riser callback, reads targetPos.
                GetNewPos();
                Burrow();
            }
            else if (zombie.weapon.CanAttack)
            {
                zombie.weapon.Attack();
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (vines != null)
        {
            // Vines are pooled objects, so they are returned to the pool rather than destroyed
            // along with this zombie.
            foreach (Vine vine in vines)
            {
                if (vine != null)
                {
                    vine.gameObject.Recycle();
                }
            }

            vines = null;
        }
    }

    protected override void OnDead()
    {
        base.OnDead();

        // Stopping coroutines cancels any pending vine thrusts, hardenings and the delayed ComeUp
        // before the vines are sent underground.
        StopAllCoroutines();

        if (vines != null)
        {
            foreach (Vine vine in vines)
            {
                if (vine != null)
                {
                    vine.Burrow();
                }
            }
        }
    }

    private void OnHit()
    {
        // Only raises the flag; Decide then starts counting fleeTimer.
        needToFlee = true;
    }

    private void GetNewPos()
    {
        targetPos = transform.position;
        // Picks one of the two ends with equal odds while keeping the current y and z.
        targetPos.x = (Random.value < 0.5f) ? maxPos : minPos;
    }

    private void Burrow()
    {
        burrowTimer = 0f;
        fleeTimer = 0f;
        needToFlee = false;

        // After the riser finishes, the ComeUp overload that takes a tween waits one more second
        // and then calls the parameterless ComeUp, closing the cycle.
        riser.Sleep(0.5f, 1f, ComeUp);

        // The one vine singled out on the last rise is pulled back and forgotten so the next
        // ComeUp can choose a new one.
        specialVine.Burrow();
        specialVine = null;
        shadow.SetActive(false);
        cachedCollider.enabled = false;
        
        zombie.PlayAnimation("unbloom");
    }

    private void ComeUp() {
        // Thrust in sequentially to the position
        if (targetPos.x < 0f) // when moving from right to left
        {
            // For a negative target x the vines are walked from index 0 upward, stopping before
            // the last two, and the first vine at least 2 units right of the target becomes the
            // special vine.
            for (int i = 0; i < vineCount - 2; ++i)
            {
                Vine vine = vines[i];
                // The delay is read before the special vine is set, so vines up to and including
                // the special one thrust after 0.5 s, and later vines after thrustInterval times
                // their index.
                float delay = (specialVine != null) ? thrustInterval * i : 0.5f;

                Vector3 pos = vine.transform.position;
                if (pos.x - targetPos.x >= 2f && specialVine == null)
                {
                    specialVine = vine;
                    CoroutineHelper.DoAfter(this, delay, vine.Thrust, false);
                    // Only the special vine thrusts with false and then hardens hardenAfter
                    // seconds after its thrust.
                    CoroutineHelper.DoAfter(this, delay + hardenAfter, specialVine.Harden);
                }
                else
                {
                    CoroutineHelper.DoAfter(this, delay, vine.Thrust, true);
                }
                
            }
        }
        else // when moving from left to right
        {
            for (int i = vineCount - 1; i >= 2; --i)
            {
                Vine vine = vines[i];
                // Walks down from the last vine to index 2; for example, with 5 vines and
                // thrustInterval 0.2, if vine 4 becomes special it thrusts at 0.5 s, then vine 3
                // at 0.2 s and vine 2 at 0.4 s.
                float delay = (specialVine != null) ? thrustInterval * (vineCount - i - 1) : 0.5f;

                if (vine.transform.position.x - targetPos.x <= -2f && specialVine == null)
                {
                    specialVine = vine;
                    CoroutineHelper.DoAfter(this, delay, vine.Thrust, false);
                    CoroutineHelper.DoAfter(this, delay + hardenAfter, specialVine.Harden);
                }
                else
                {
                    CoroutineHelper.DoAfter(this, delay, vine.Thrust, true);
                }
            }
        }
        

        // The zombie jumps to the target while still buried, then rises there; timers restart so
        // the new stay gets the full burrowAfter.
        transform.position = targetPos;
        riser.RiseFromGround(1f, 0.5f, 0.5f, true, FinishComeUp);
        burrowTimer = 0f;
        fleeTimer = 0f;
        needToFlee = false;

        shadow.SetActive(true);
        cachedCollider.enabled = true;

        zombie.PlayAnimation("bloom");
    }

    /// <summary>
    /// Adapter used as the riser's sleep callback to delay the next rise by one second.
    /// </summary>
    private void ComeUp(TweenBase sender) {
        CoroutineHelper.DoAfter(this, 1f, ComeUp);
    }

    private void FinishComeUp(TweenBase sender) {
        // The facing is computed against the world origin rather than a player position.
        Vector3 playerPos = Vector3.zero;
        Vector3 pos = transform.position;

        FacePlayer(playerPos, pos);
    }

    /// <summary>
    /// Moving and then standing only turns the zombie to the chosen side.
    /// </summary>
    private void FacePlayer(Vector3 playerPos, Vector3 pos) {
        if (playerPos.x < pos.x) {
            zombie.motion.Move(Motion.Direction.Left);
        }
        else {
            zombie.motion.Move(Motion.Direction.Right);
        }
        zombie.motion.Stand();
    }
}
