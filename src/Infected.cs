/*
 * Replaces the user's animator controller with one chosen by player character id while equipped,
 * and restores the saved controller on unequip.
 */
using UnityEngine;
using System.Collections.Generic;

public class Infected : IItemFunctionEquip, IItemFunctionUnequip, IEquippable
{
    public Dictionary<int, RuntimeAnimatorController> skinMap;
    private RuntimeAnimatorController original;
    public void OnEquip(DefaultBehavior user)
    {
        Animator anim = user.animator;
        original = anim.runtimeAnimatorController;
        PlayerBehavior pb = user as PlayerBehavior;
        // If the user is not a PlayerBehavior, pb is null and this throws. An id missing from
        // skinMap throws KeyNotFoundException.
        anim.runtimeAnimatorController = skinMap[pb.pcData.id];
    }

    public void OnUnequip(DefaultBehavior user)
    {
        Animator anim = user.animator;
        anim.runtimeAnimatorController = original;
    }
}
