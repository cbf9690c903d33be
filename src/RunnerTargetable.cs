/*
 * Turns off dodging while an attached GroundRiser reports it is buried and otherwise uses the base
 * dodge.
 */
using UnityEngine;

public class RunnerTargetable : Targetable {

    private GroundRiser riser;

    protected override void Awake() {
        base.Awake();
        riser = GetComponent<GroundRiser>();
    }

    protected override bool Dodge() {
        if (riser != null && riser.buried) return false;
        return base.Dodge();
    }
}
