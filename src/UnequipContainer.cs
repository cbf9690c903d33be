using UnityEngine;

/// <summary>
/// Runs each unequip function in order; a null or empty list does nothing.
/// </summary>
public class UnequipContainer : IItemFunctionUnequip  {
    /// <summary>
    /// The list of function that going to excecute when the user unequips the item.
    /// </summary>
    public IItemFunctionUnequip[] unequipList;

    public void OnUnequip(DefaultBehavior user)
    {
        if (unequipList != null && unequipList.Length > 0)
        {
            foreach (IItemFunctionUnequip function in unequipList)
            {
                function.OnUnequip(user);
            }
        }
    }
}
