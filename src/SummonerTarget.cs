using UnityEngine;

/// <summary>
/// Sends absorbRatio of each hit to the absorber and lets the player take the rest. For example, a
/// ratio of 0.25 on 100 damage gives 25 and 75.
/// </summary>
public class SummonerTarget : PlayerTarget {

    public Targetable absorber;
    public float absorbRatio;

    public override bool Hurt(float dmg, Vector2 hitPos) {
        if (absorber != null && absorbRatio != 0) {
            absorber.Hurt(dmg * absorbRatio, absorber.behavior.GetPosition(), lastDmgSource);
            dmg = dmg * (1f - absorbRatio);
        }
        return base.Hurt(dmg, hitPos);
    }

}
