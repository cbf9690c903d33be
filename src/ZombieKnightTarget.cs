/*
 * Knight that blocks every hit that is not dodged unless its "pull_sword" animation is playing.
 * Blocked hits play a shield sound, send OnBlock with zero damage and return false. Only hits
 * during that animation lose health after resistance, send OnHit and return true.
 */
using UnityEngine;

[RequireComponent(typeof(ZombieKnightArmor))]
public class ZombieKnightTarget : Targetable {

    public AudioClip[] shieldSounds;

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

    protected override void PlayDeadSound() {
        base.PlayDeadSound();
    }

    public override bool Hurt(float dmg, Vector2 hitPos) {
        if (Dodge()) {
            return false;
        }

        bool pull = behavior.CheckAnimation("pull_sword");

        // Blocked hits also start the invulnerability window, so a pull_sword hit right after a
        // block can deal zero damage.
        if (_invulTime > 0) {
            dmg = 0;
        } else {
            _invulTime = invulTime;
        }
        if (!pull) {
            shieldSounds.PlayOneShot();
            Targetable.Hit blockHit = new Targetable.Hit {
                target = lastDmgSource,
                damage = 0
            };
            SendMessage("OnBlock", blockHit, SendMessageOptions.DontRequireReceiver);
        } else {
            dmg *= (1f - behavior.stat.modified.resistance);
            health -= dmg;
            PlayHitSound();
            GenerateHitEffect(hitPos);
            Targetable.Hit hit = new Targetable.Hit {
                target = lastDmgSource,
                damage = dmg
            };
            SendMessage("OnHit", hit, SendMessageOptions.DontRequireReceiver);
        }
        // Runs on both paths with false, whether or not damage landed.
        behavior.Hurt(false);
        return pull;
    }
}
