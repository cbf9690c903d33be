/*
 * Clamps the x position of spawned objects that carry a mortar or golden controller into
 * xMin..xMax, leaving y and all other spawns as they are.
 */
using UnityEngine;

public class FleetingZombieChecker : SpawnDecorator {

    public float xMin, xMax;
    
    public FleetingZombieChecker() {

    }

    public override void Decorate(GameObject o) {
        var mortar = o.GetComponent<ZombieMortarControl>();
        var gold = o.GetComponent<ZombieGoldenController>();
        if (mortar != null || gold != null) {
            var v = o.transform.position;
            // With xMin -4 and xMax 4, an x of 6 becomes 4 and an x of 1 stays 1.
            if (v.x < xMin) {
                v.x = xMin;
            } else if (v.x > xMax) {
                v.x = xMax;
            }
            o.transform.position = v;
        }
    }
}
