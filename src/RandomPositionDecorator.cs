/*
 * Adds an independent random offset to each axis of the spawned object's position, x from
 * xMin..xMax and y from yMin..yMax.
 */
using UnityEngine;

/// <summary>
/// Randomizes zombie position within given boundaries
/// </summary>
public class RandomPositionDecorator : SpawnDecorator {
    
    public float xMin, xMax, yMin, yMax;

    public RandomPositionDecorator() {
        
    }

    public override void Decorate(GameObject o) {
        var v = o.transform.position;
        v.x = v.x + Random.Range(xMin, xMax);
        v.y = v.y + Random.Range(yMin, yMax);
        o.transform.position = v;
    }
}
