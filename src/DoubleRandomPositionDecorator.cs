/*
 * Pushes the spawned object away from its spawn point by a random offset on each axis, drawn from
 * a band around either the lower or the upper bound.
 */
using UnityEngine;

/// <summary>
/// To achieve double randomization
/// </summary>
public class DoubleRandomPositionDecorator : SpawnDecorator {

    public float xMin, xMax, yMin, yMax;

    public DoubleRandomPositionDecorator() {
        
    }


    public override void Decorate(GameObject o) {
        var v = o.transform.position;

        // A coin flip picks the side; with xMin -2 and xMax 2, the x offset falls in -3..-1 or in
        // 1..3.
        if (Random.value < 0.5f) {
            v.x = v.x + Random.Range(xMin * 1.5f, xMin * 0.5f);
        } else {
            v.x = v.x + Random.Range(xMax * 0.5f, xMax * 1.5f);
        }

        if (Random.value < 0.5f) {
            v.y = v.y + Random.Range(yMin * 1.5f, yMin * 0.5f);
        } else {
            v.y = v.y + Random.Range(yMax * 0.5f, yMax * 1.5f);
        }

        o.transform.position = v;
    }
}
