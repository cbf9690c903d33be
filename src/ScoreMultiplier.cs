/*
 * Sets the record monitor's forced multiplier while equipped. Unequip resets it to 1, not to any
 * earlier value.
 */
using UnityEngine;

public class ScoreMultiplier : IItemFunctionEquip, IItemFunctionUnequip, IEquippable  {
    public float forcedMultiplier;

    public void OnEquip(DefaultBehavior user)
    {
        RecordMonitor.Instance.forcedMultiplier = forcedMultiplier;
    }

    public void OnUnequip(DefaultBehavior user)
    {
        RecordMonitor.Instance.forcedMultiplier = 1f;
    }
}
