/*
 * Every physics step, disposes any status-effect component of each enabled kind found on this
 * object, so an effect added between steps lasts at most until the next step. Each flag works on
 * its own, and all default to true. GetComponent finds only one component of each type per step,
 * so stacked effects of one kind are removed one per step.
 */
using UnityEngine;

public class ImmuneToStatusEffect : MonoBehaviour
{
    public bool armorBreak = true;
    public bool burning = true;
    public bool daze = true;
    public bool freeze = true;
    public bool poison = true;
    public bool root = true;
    public bool slow = true;
    public bool stun = true;

    private void FixedUpdate()
    {
        if (armorBreak)
        {
            var e = GetComponent<ArmorBreak>();
            // Unity's bool conversion on a component also treats a destroyed component as absent.
            if (e)
            {
                e.Dispose();
            }
        }

        if (burning)
        {
            var e = GetComponent<Burning>();
            if (e)
            {
                e.Dispose();
            }
        }

        if (daze)
        {
            var e = GetComponent<Daze>();
            if (e)
            {
                e.Dispose();
            }
        }

        if (freeze)
        {
            var e = GetComponent<Freeze>();
            if (e)
            {
                e.Dispose();
            }
        }

        if (poison)
        {
            var e = GetComponent<Poison>();
            if (e)
            {
                e.Dispose();
            }
        }

        if (root)
        {
            var e = GetComponent<Rootable>();
            if (e)
            {
                e.Dispose();
            }
        }

        if (slow)
        {
            var e = GetComponent<Slow>();
            if (e)
            {
                e.Dispose();
            }
        }

        if (stun)
        {
            var e = GetComponent<Stun>();
            if (e)
            {
                e.Dispose();
            }
        }
    }
}
