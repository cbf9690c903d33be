/*
 * A Buff that lowers the Resistance stat by amount on the DefaultBehavior found in its parents. A
 * static list of live instances lets callers count stacks per behavior. An instance joins the list
 * in Awake and leaves it in Dispose.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmorBreak : Buff {

    public float amount;

    static LinkedList<ArmorBreak> armorBreaks = new LinkedList<ArmorBreak>();

    /// <summary>
    /// Source is matched by reference equality, and a null source counts every stack on the
    /// behavior.
    /// </summary>
    public static int GetStackCount(DefaultBehavior b, object source = null) {
        int count = 0;
        foreach(var ab in armorBreaks) {
            if (ab.behavior == b) {
                if (source == null || source == ab.source)
                    count++;
            }
        }

        return count;
    }

    private DefaultBehavior behavior;
    private LinkedListNode<ArmorBreak> node;
    /// <summary>
    /// This is separate from Buff's public nullable modifier, so the base ApplyModifier never
    /// touches it.
    /// </summary>
    private StatModifier modifier;
    
    void Awake() {
        // With no DefaultBehavior the component destroys itself and never joins the list.
        behavior = GetComponentInParent<DefaultBehavior>();            
        if (behavior == null)
            Destroy(this);
        else
            node = armorBreaks.AddLast(this);
    }

    protected override void ApplyOnStart()
    {
        modifier = new StatModifier(){amount = amount, stat = StatModifier.Stat.Resistance, func = StatModifier.Func.Sub};
        behavior.stat.AddModifier(modifier);
    }

    public override void Dispose()
    {
        behavior.stat.RemoveModifier(modifier);
        armorBreaks.Remove(node);
        node = null;
        base.Dispose();
    }
}
