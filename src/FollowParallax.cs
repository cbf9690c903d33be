/*
 * Moves this object by the target's displacement since the previous physics step, scaled by
 * paralaxScale, on the enabled axes. For example, with a scale of 0.5, a target that moves 2 units
 * moves this object 1 unit.
 */
using UnityEngine;

public class FollowParallax : MonoBehaviour {
    public Transform target;
    public bool xAxis;
    public bool yAxis;
    public bool smoothing;
    public Vector2 min;
    public Vector2 max;
    public float paralaxScale = 1f;

    private Vector3 previousPos;

    void Start() {
        // Sets the starting reference, so any motion before Start is not carried over.
        previousPos = target.position;
    }

    void FixedUpdate() {
        Vector3 pos = transform.position;

        Vector3 diff = (target.position - previousPos) * paralaxScale;

        Vector3 offsetTo = pos + diff;

        if (xAxis) {
            if (smoothing) {
                // Smoothing closes only a fraction of each step's offset. The part not covered is
                // lost, because previousPos is still advanced below.
                pos.x = Mathf.Lerp(pos.x, offsetTo.x, Time.deltaTime);
            } else {
                pos.x = offsetTo.x;
            }
        }

        if (yAxis) {
            if (smoothing) {
                pos.y = Mathf.Lerp(pos.y, offsetTo.y, Time.deltaTime);
            } else {
                pos.y = offsetTo.y;
            }
        }
        
        transform.position = pos;

        previousPos = target.position;
    }
}
