/*
 * A Buff that multiplies the owner's speed by 1 - amount while active, so amount 0.3 leaves 0.7 of
 * normal speed. Each Slow with a DefaultBehavior sits in the static slows list from Awake until
 * Dispose.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slow : Buff
{
    public static LinkedList<Slow> slows = new LinkedList<Slow>();
    public float amount;

    LinkedListNode<Slow> node;
    StatModifier modifier;
    DefaultBehavior behavior;

    private void Awake()
    {
        behavior = GetComponent<DefaultBehavior>();

        if (behavior == null)
        {
            Destroy(this);
        }
        else
        {
            // The node is kept so Dispose can remove this entry without searching the list.
            node = slows.AddLast(this);
        }
    }

    protected override void ApplyOnStart()
    {
        modifier = new StatModifier
        {
            amount = 1 - amount,
            stat = StatModifier.Stat.Speed,
            func = StatModifier.Func.Mul
        };

        behavior.stat.AddModifier(modifier);
    }

    public override void Dispose()
    {
        behavior.stat.RemoveModifier(modifier);
        slows.Remove(node);
        // Cleared so this buff holds no node of the list after removal.
        node = null;
        base.Dispose();
    }
}
