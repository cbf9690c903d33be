using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adds every modifier in buffs on equip and removes the same instances on unequip.
/// </summary>
public class BuffStat : IItemFunctionEquip, IItemFunctionUnequip, IEquippable  {
    /// <summary>
    /// Stats that going to be modified when the user equip this item.
    /// </summary>
    public List<StatModifier> buffs;

    public void OnEquip(DefaultBehavior user)
    {
        foreach (StatModifier modifier in buffs)
        {
            user.stat.AddModifier(modifier);
        }       
    }

    public void OnUnequip(DefaultBehavior user)
    {
        foreach (StatModifier modifier in buffs)
        {
            user.stat.RemoveModifier(modifier);
        }
    }
}
