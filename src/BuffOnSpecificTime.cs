/*
 * Swaps one of two stat modifier sets on every equipped user, depending on whether the day-time
 * controller reports day or night. OnEquip records the user, applies the set that matches the
 * current period, and registers the two apply methods as listeners. OnUnequip unregisters them,
 * strips both sets from that user and forgets it. The users list is shared, so each period switch
 * rewrites the modifiers of every user still listed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffOnSpecificTime : IItemFunctionEquip, IItemFunctionUnequip, IEquippable
{
    public List<StatModifier> dayModifier;
    public List<StatModifier> nightModifier;

    private List<DefaultBehavior> users = new List<DefaultBehavior>();

    /// <summary>
    /// Applies to every listed user, not only the newest one. Each day modifier is removed before
    /// it is added again, so repeated calls do not pile up copies that are already applied.
    /// </summary>
    private void ApplyDayModifier(float time)
    {
        foreach (DefaultBehavior user in users)
        {
            foreach (StatModifier modifier in nightModifier)
            {
                user.stat.RemoveModifier(modifier);
            }
            foreach (StatModifier modifier in dayModifier)
            {
                user.stat.RemoveModifier(modifier);
                user.stat.AddModifier(modifier);
            }
        }
    }

    /// <summary>
    /// Mirrors ApplyDayModifier with the two sets swapped.
    /// </summary>
    private void ApplyNightModifier(float time)
    {
        foreach (DefaultBehavior user in users)
        {
            foreach (StatModifier modifier in dayModifier)
            {
                user.stat.RemoveModifier(modifier);
            }
            foreach (StatModifier modifier in nightModifier)
            {
                user.stat.RemoveModifier(modifier);
                user.stat.AddModifier(modifier);
            }
        }
    }

    /// <summary>
    /// Removes both sets because the user may hold either one, depending on the period at equip
    /// time or at the last switch.
    /// </summary>
    private void RemoveAll(DefaultBehavior user)
    {
        foreach (StatModifier modifier in dayModifier)
        {
            user.stat.RemoveModifier(modifier);
        }
        foreach (StatModifier modifier in nightModifier)
        {
            user.stat.RemoveModifier(modifier);
        }
    }

    public void OnEquip(DefaultBehavior user)
    {
        users.Add(user);
        // Any state other than Day is treated as night.
        if (DayTimeController.Instance.State == DayTimeState.Day)
            ApplyDayModifier(0f);
        else
            ApplyNightModifier(0f);
        // Registering after the immediate apply puts the current period's set in place before any
        // later switch fires.
        DayTimeController.Instance.AddListener(ApplyNightModifier, ApplyDayModifier);
    }

    public void OnUnequip(DefaultBehavior user)
    {
        DayTimeController.Instance.RemoveListener(ApplyNightModifier, ApplyDayModifier);
        RemoveAll(user);
        users.Remove(user);
    }
}
