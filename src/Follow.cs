/*
 * Moves this object toward a target each physics step on the enabled axes, after adding an offset.
 * An axis moves only when the gap is larger than its threshold, and it either snaps or eases. The
 * result is then clamped to min/max unless infinite is set. It is written either as a world
 * position or, through UIController, as a UI local position.
 */
using UnityEngine;

public class Follow : MonoBehaviour {
    public GameObject target;
    public bool xAxis;
    public bool yAxis;
    public Vector2 threshold;
    public Vector2 offset;
    public bool smoothing;

    public bool infinite;
    public Vector2 min;
    public Vector2 max;
    public bool normalizeForUI;

    public bool autoFollowPlayer;

    /// <summary>
    /// The comparison is strict, so a gap exactly equal to the threshold does not move the object.
    /// </summary>
    private bool IsOutOfThreshold(float a, float b, float threshold) {
        return Mathf.Abs(a - b) > threshold;
    }

    void Start() {
        // Falls back to the game's player only when no target is assigned and a GameController
        // exists.
        if(target == null && autoFollowPlayer && GameController.Instance != null) {
            target = GameController.Instance.player;
        }
    }

    void FixedUpdate() {
        if (!target) return;

        Vector3 playerPos = target.transform.position + (Vector3)offset;
        Vector3 pos = transform.position;

        if (xAxis && IsOutOfThreshold(pos.x, playerPos.x, threshold.x)) {
            if (smoothing) {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so each step closes that
                // fraction of the gap. For example, a 0.02 s step closes 2%.
                pos.x = Mathf.Lerp(pos.x, playerPos.x, Time.deltaTime);
            } else {
                pos.x = playerPos.x;
            }
        }

        if (yAxis && IsOutOfThreshold(pos.y, playerPos.y, threshold.y)) {
            if (smoothing) {
                pos.y = Mathf.Lerp(pos.y, playerPos.y, Time.deltaTime);
            } else {
                pos.y = playerPos.y;
            }
        }

        if(!infinite) {
            pos.x = Mathf.Clamp(pos.x, min.x, max.x);
            pos.y = Mathf.Clamp(pos.y, min.y, max.y);
        }

        // This path writes localPosition and returns, so the world-position write below is
        // skipped.
        if(normalizeForUI) {
            pos = UIController.Instance.Normalize(gameObject, pos, false);
            transform.localPosition = pos;
            return;
        }

        transform.position = pos;
    }
}
