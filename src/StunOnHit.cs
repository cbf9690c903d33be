/*
 * On each OnAttack message, rolls a pseudo-random chance and adds a Stun with this duration and
 * effect to the hit target.
 */
using System.Linq;
using UnityEngine;

public class StunOnHit : MonoBehaviour {

    public int chance;
    public float duration;
    public GameObject effect;

    private PRD _stunChance;

    private PRD stunChance {
        get {
            // chance goes to PRD unrounded, and a new PRD replaces the old one whenever chance
            // changes.
            if (_stunChance == null || _stunChance.probability != chance) {
                _stunChance = new PRD(chance);
            }
            return _stunChance;
        }
    }

    private void Start() {
        StunOnHit[] stuns = GetComponents<StunOnHit>();
        // The first copy skips the merge, and so do lone components.
        if (stuns.Length > 1 && stuns[0] != this) {
            foreach (StunOnHit s in stuns) {
                if (s == this) {
                    // Every copy but the first destroys itself and raises the others' values, so
                    // the first component survives holding the maxima.
                    Destroy(s);
                } else {
                    s.chance = Mathf.Max(chance, s.chance);
                    s.duration = Mathf.Max(duration, s.duration);
                }
            }
        }
    }

    private void OnAttack(BasicWeapon.Hit hit) {
        if (stunChance.isProc) {
            Stun stun = hit.target.gameObject.AddComponent<Stun>();
            stun.duration = duration;
            stun.effect = effect;
        }
    }
}
