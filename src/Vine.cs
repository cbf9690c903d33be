using UnityEngine;

/// <summary>
/// Vine that strikes by linecasting from start to end, offset first by -radius and then by +radius
/// on x. The first collider found takes damage through weaponSource times scale. Thrust and Burrow
/// drive animator triggers. Burrow hides the wall, and Harden shows it again.
/// </summary>
public class Vine : MonoBehaviour {

    public BasicWeapon weaponSource;
    public float scale;

    public Transform start;
    public Transform end;
    public float radius;
    public LayerMask targetFilter;
    public GameObject wall;

    private RaycastHit2D[] hitData;

    private Animator animator;

    private void Awake() {
        animator = GetComponent<Animator>();
        // A one-slot buffer makes each linecast report at most one collider.
        hitData = new RaycastHit2D[1];
    }

    private bool Hit(Vector3 offset) {
        Vector3 a = start.position + offset;
        Vector3 b = end.position + offset;
        int count = Physics2D.LinecastNonAlloc(a, b, hitData, targetFilter.value);
        Debug.DrawLine(a, b);
        // Without a weaponSource the vine still reports a hit but deals no damage.
        if (count > 0 && weaponSource != null) {
            weaponSource.ApplyDamage(hitData[0].collider.gameObject, hitData[0].point, scale);
        }
        return count > 0;
    }

    private void Strike() {
        bool hit = Hit(new Vector3(-radius, 0, 0));
        // The right offset is tried only when the left one missed, so a strike damages at most one
        // target.
        if (!hit) {
            Hit(new Vector3(radius, 0, 0));
        }
    }

    public void Thrust(bool once) {
        animator.SetBool("once", once);
        animator.SetTrigger("thrust");
    }

    public void Burrow() {
        wall.SetActive(false);
        animator.SetTrigger("burrow");
    }

    public void Harden() {
        wall.SetActive(true);
    }
}
