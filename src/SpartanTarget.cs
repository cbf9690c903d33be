/*
 * Shield-bearer player damage handling. Hits from the faced side are blocked and reduced. A
 * pseudo-random counter roll zeroes the damage and triggers the spear's Counter. When off
 * cooldown, a barrier roll adds a 5-second Invulnerable and throws every Motion on the start–end
 * line away from the player.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class SpartanTarget : PlayerTarget {

    public float reduction;
    public float flatReduction;
    public float counterChance;
    public float barrierChance;
    public float barrierCooldown;
    public float barrierForce;
    public GameObject barrierEffect;
    public GameObject afterEffect;

    public Transform start;
    public Transform end;

    public AudioClip[] shieldSounds;

    private float _barrierCooldown;
    private PRD _counterPRD;
    private PRD _barrierPRD;

    /// <summary>
    /// Caps a barrier push at 50 colliders.
    /// </summary>
    private RaycastHit2D[] hitData = new RaycastHit2D[50];

    private PRD counterPRD {
        get {
            // Both chances are rounded before use, and a new PRD replaces the old one whenever the
            // rounded chance changes.
            if (_counterPRD == null || _counterPRD.probability != Mathf.RoundToInt(counterChance)) {
                _counterPRD = new PRD(Mathf.RoundToInt(counterChance));
            }
            return _counterPRD;
        }
    }

    private PRD barrierPRD {
        get {
            if (_barrierPRD == null || _barrierPRD.probability != Mathf.RoundToInt(barrierChance)) {
                _barrierPRD = new PRD(Mathf.RoundToInt(barrierChance));
            }
            return _barrierPRD;
        }
    }

    protected override void Update() {
        base.Update();
        if (_barrierCooldown > 0) {
            _barrierCooldown -= Time.deltaTime;
        }
    }

    private float GetForce() {
        // Varies the throw by ±40%, so barrierForce 10 gives 6 to 14.
        return barrierForce * Random.Range(0.6f, 1.4f);
    }

    /// <summary>
    /// A hit blocks only from the faced side. A hit at exactly the same x, or any other facing
    /// direction, never blocks.
    /// </summary>
    private bool CheckBlock(Vector2 hitPos) {
        switch (behavior.motion.direction) {
            case Motion.Direction.Left:
                if (hitPos.x < transform.position.x)
                    return true;
                return false;
            case Motion.Direction.Right:
                if (hitPos.x > transform.position.x)
                    return true;
                return false;
            default:
                return false;
        }
    }

    public override bool Hurt(float dmg, Vector2 hitPos) {
        if (Dodge()) {
            return false;
        }
        // Zeroed damage still runs the rest, including counter and barrier rolls and OnBlock or
        // OnHit events.
        if (GetComponent<Invulnerable>()) {
            dmg = 0;
        }
        if (_invulTime > 0) {
            dmg = 0;
        }
        bool blocked = CheckBlock(hitPos);
        bool countered = counterPRD.isProc;
        if (countered) {
            ((SpartanSpear)behavior.weapon).Counter();
            dmg = 0;
        }
        if (blocked) {
            // For example, 100 damage with reduction 0.3 and flatReduction 10 gives 60, then
            // resistance 0.2 gives 48. A block starts invulnerability only if damage remains.
            dmg *= 1f - reduction;
            dmg = Mathf.Max(0, dmg - flatReduction);

            if (dmg > 0 && _invulTime <= 0) {
                _invulTime = invulTime;
            }
            dmg *= (1f - behavior.stat.modified.resistance);
            health -= dmg;
            shieldSounds.PlayOneShot();
            behavior.Hurt(false);
            Targetable.Hit blockHit = new Targetable.Hit {
                target = lastDmgSource,
                damage = dmg
            };
            SendMessage("OnBlock", blockHit, SendMessageOptions.DontRequireReceiver);
        } else {
            if (_invulTime <= 0) {
                _invulTime = invulTime;
            }
            dmg *= (1f - behavior.stat.modified.resistance);
            health -= dmg;
            PlayHitSound();
            GenerateHitEffect(hitPos);
            // Passes true only for a hit that was neither blocked nor countered.
            behavior.Hurt(!countered);
            Targetable.Hit hit = new Targetable.Hit {
                target = lastDmgSource,
                damage = dmg
            };
            SendMessage("OnHit", hit, SendMessageOptions.DontRequireReceiver);
        }

        // Rolled after blocked and unblocked hits alike, even when the damage was zero.
        if (_barrierCooldown <= 0) {
            if (barrierPRD.isProc) {
                Invulnerable invul = gameObject.AddComponent<Invulnerable>();
                invul.duration = 5;
                invul.effect = barrierEffect;
                invul.afterEffect = afterEffect;
                int count = Physics2D.LinecastNonAlloc(start.position, end.position, hitData, behavior.targetFilter.value);
                for (int i = 0; i < count; i++) {
                    RaycastHit2D hitInfo = hitData[i];
                    Motion target = hitInfo.collider.gameObject.GetComponent<Motion>();
                    if (target) {
                        Vector3 pos = target.transform.position;
                        // Targets left of the player are thrown up and to the left; all others,
                        // including same x, go up and to the right.
                        if (pos.x - transform.position.x < 0f) {
                            target.Throw(new Vector2(-1, 0.5f) * GetForce());
                        } else {
                            target.Throw(new Vector2(1, 0.5f) * GetForce());
                        }
                    }
                }
                _barrierCooldown = barrierCooldown;
            }
        }

        // Every hit that is not dodged reports true, even when it did zero damage.
        return true;
    }

}
