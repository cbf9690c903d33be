using UnityEngine;

/// <summary>
/// Proxy target that forwards damage, healing, death and health queries to realTarget and uses
/// realBehavior as its behavior.
/// </summary>
public class SurrogateTarget : Targetable {

    public Targetable realTarget;
    public DefaultBehavior realBehavior;

    protected override void Awake() {
        // behavior must be set before UpdateHealth runs. base.Awake is not called.
        behavior = realBehavior;
        UpdateHealth();
        isDead = false;
    }

    /// <summary>
    /// Left empty so the base per-frame logic never runs on this proxy.
    /// </summary>
    protected override void Update() {
        
    }

    public override bool Hurt(float dmg, Vector2 hitPos) {
        return realTarget.Hurt(dmg, hitPos);
    }

    public override bool Hurt(float dmg, Vector2 hitPos, DefaultBehavior source) {
        return realTarget.Hurt(dmg, hitPos, source);
    }

    public override void Heal(float amount) {
        realTarget.Heal(amount);
    }

    public override void Dead() {
        realTarget.Dead();
    }

    public override void Dead(DefaultBehavior killer) {
        realTarget.Dead(killer);
    }

    public override void UpdateHealth(float scale) {
        realTarget.UpdateHealth(scale);
    }

    public override bool IsDead { get { return realTarget.IsDead; } }
    public override float CurrentHealth { get { return realTarget.CurrentHealth; } }
    public override float MaxHealth { get { return realTarget.MaxHealth; } }
}
