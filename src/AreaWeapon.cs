/*
 * Finds targets inside a four-cornered outline by linecasting along its edges in the order start,
 * start1, end, end1 and back to start. Each distinct collider found is damaged once. ConfirmAttack
 * re-runs FindTarget, then applies damage at each collider's bounds center. OnDrawGizmos draws the
 * same outline in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaWeapon : BasicWeapon {

    public Transform start1;
    public Transform end1;

    /// <summary>
    /// Used as a set of the colliders found by the latest scan; the bool values are never read.
    /// </summary>
    protected Dictionary<Collider2D, bool> hitColliders;

    protected override void Awake() {
        base.Awake();
        hitColliders = new Dictionary<Collider2D, bool>();
    }

    protected override void ConfirmAttack() {
        if (FindTarget()) {
            foreach (Collider2D hitInfo in hitColliders.Keys) {
                ApplyDamage(hitInfo.gameObject, hitInfo.bounds.center);
            }
        }
    }

    private void OverlapLine(Vector3 pos1, Vector3 pos2, int layerMask) {
        int count = Physics2D.LinecastNonAlloc(pos1, pos2, hitDatas, layerMask);
        for (int i = 0; i < count; i++) {
            Collider2D hitInfo = hitDatas[i].collider;
            // A collider crossing two edges shows up in two linecasts, and this check keeps
            // hitCount from counting it twice.
            if (!hitColliders.ContainsKey(hitInfo)) {
                hitColliders.Add(hitInfo, true);
                hitCount++;
            }
        }
    }

    public override bool FindTarget(int layerMask) {
        // Results must be reset on each call, or colliders from an earlier scan would be damaged
        // again.
        hitColliders.Clear();
        hitCount = 0;
        OverlapLine(start.position, start1.position, layerMask);
        OverlapLine(start1.position, end.position, layerMask);
        OverlapLine(end.position, end1.position, layerMask);
        OverlapLine(end1.position, start.position, layerMask);
        return HaveTarget;
    }

    private void OnDrawGizmos() {
        if (start != null && start1 != null && end != null && end1 != null) {
            Gizmos.color = Color.green;
            Vector3 v1 = start.position;
            Vector3 v2 = start1.position;
            Vector3 v3 = end.position;
            Vector3 v4 = end1.position;
            Gizmos.DrawLine(new Vector2(v1.x, v1.y), new Vector2(v2.x, v2.y));
            Gizmos.DrawLine(new Vector2(v2.x, v2.y), new Vector2(v3.x, v3.y));
            Gizmos.DrawLine(new Vector2(v3.x, v3.y), new Vector2(v4.x, v4.y));
            Gizmos.DrawLine(new Vector2(v4.x, v4.y), new Vector2(v1.x, v1.y));
        }
    }
}
