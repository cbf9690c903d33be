using UnityEngine;

/// <summary>
/// Runs each equip function, and on unequip also undoes those equip functions that are IEquippable.
/// </summary>
public class EquipContainer : IItemFunctionEquip, IItemFunctionUnequip, IEquippable  {
    /// <summary>
    /// The list of function that going to excecute when the user equips the item.
    /// </summary>
    public IItemFunctionEquip[] equipList;
    
    /// <summary>
    /// The list of function that going to excecute when the user unequips the item.
    /// </summary>
    public IItemFunctionUnequip[] unequipList;

    public void OnEquip(DefaultBehavior user)
    {
        if (equipList != null && equipList.Length > 0)
        {
            foreach (IItemFunctionEquip function in equipList)
            {
                function.OnEquip(user);
            }
        }
    }

    /// <summary>
    /// Equip functions are undone first, then the extra unequip functions run; null or empty arrays
    /// are skipped.
    /// </summary>
    public void OnUnequip(DefaultBehavior user)
    {       
        if (equipList != null && equipList.Length > 0)
        {
            foreach (IItemFunctionEquip function in equipList)
            {
                if (function is IEquippable)
                {
                    ((IEquippable)function).OnUnequip(user);
                }
            }
        }
        if (unequipList != null && unequipList.Length > 0)
        {
            foreach (IItemFunctionUnequip function in unequipList)
            {
                function.OnUnequip(user);
            }
        }
    }
}
