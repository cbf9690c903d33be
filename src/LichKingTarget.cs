/*
 * Boss target with two pools: health, then a phylactery. When health hits zero it fake-dies, and
 * hits then drain the phylactery, clamped at a milestone. Once the phylactery reaches that
 * milestone, Update revives it with full health. Each fake death lowers the milestone. With
 * phylacteryScale 1, max health 1000 and maxDeath 3, the first milestone is 1000*(1-1/3)≈667.
 * After the third death the milestone is 0 and no revive is allowed, so the phylactery drains to 0
 * and Dead runs.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Linq;
using DG.Tweening;
using PlayerIOClient;

[RequireComponent(typeof(LichKingArmor))]
public class LichKingTarget : Targetable {

    public int deathCounter { get; private set; }
    public bool isFakeDead { get; private set; }
    public float healthScale;
    public float phylacteryScale;
    public int maxDeath;
    public AudioClip reviveSound;

    private float phylactery;
    private float phylacteryMilestone;

    protected override void Awake() {
        base.Awake();
        deathCounter = 0;
        isFakeDead = false;
    }

    /// <summary>
    /// base.Update is not called, so the invulnerability countdown at the end is done here.
    /// </summary>
    protected override void Update() {
        if (phylactery > 0) {
            // Reviving is checked before the health test, so a revive that refills health skips
            // FakeDead that same frame.
            if (isFakeDead && deathCounter < maxDeath) {
                if (phylactery <= phylacteryMilestone)
                    Revive();
            }
            if (health > 0) {
                Regenerate();
            } else {
                if (!isFakeDead)
                    FakeDead();
            }
        } else {
            if (!isDead)
                Dead();
        }
        if (_invulTime > 0) {
            _invulTime -= Time.deltaTime;
        }
    }

    protected override void PlayDeadSound() {
        if (deadSound != null && deadSound.Length > 0) {
            deadSound.PlayAllOneShot();
        }
    }

    public override bool Hurt(float dmg, Vector2 hitPos) {
        if (health > 0) {
            return base.Hurt(dmg, hitPos);
        } else {
            // Only the first hit in an invulnerability window drains the phylactery. Later hits in
            // the window still play effects and send OnHit with zero damage.
            if (_invulTime > 0) {
                dmg = 0;
            } else {
                _invulTime = invulTime;
            }
            phylactery = Mathf.Max(phylactery - dmg, phylacteryMilestone);
            PlayHitSound();
            GenerateHitEffect(hitPos);
            behavior.Hurt();
            Targetable.Hit hit = new Targetable.Hit {
                target = lastDmgSource,
                damage = dmg
            };
            SendMessage("OnHit", hit, SendMessageOptions.DontRequireReceiver);
            return true;
        }
    }

    private void FakeDead() {
        deathCounter++;
        isFakeDead = true;
        phylacteryMilestone = phylacteryScale * behavior.target.MaxHealth * (1f - (float)deathCounter / maxDeath);
        behavior.motion.enabled = false;
        behavior.ready = false;
        behavior.Exclude();
        PlayDeadSound();
        behavior.PlayAnimation("fake_dead");
    }

    /// <summary>
    /// Undoes the Exclude done by FakeDead and Revive and marks the behavior ready again.
    /// </summary>
    private void ConfirmDead() {
        behavior.ready = true;
        behavior.Include();
    }

    private void Revive() {
        isFakeDead = false;
        health = MaxHealth;
        behavior.motion.enabled = true;
        behavior.ready = false;
        behavior.Exclude();
        if (reviveSound) {
            Audio2D.Instance.Play(reviveSound);
        }
        behavior.PlayAnimation("revive");
    }

    public override void UpdateHealth(float scale) {
        base.UpdateHealth(scale);
        // Refills the phylactery to its full size for the new scale, separate from the milestone.
        phylactery = phylacteryScale * behavior.target.MaxHealth * scale;
    }

    public override float MaxHealth {
        get {
            return healthScale * behavior.stat.modified.health;
        }
    }
}
