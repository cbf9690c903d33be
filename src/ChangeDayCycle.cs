/*
 * Overrides the global day and night durations while equipped and restores them on unequip.
 * OnEquip must run before OnUnequip, because the restored values are whatever OnEquip last
 * captured, or zero if it never ran.
 */
using UnityEngine;

public class ChangeDayCycle : IItemFunctionEquip, IItemFunctionUnequip, IEquippable {
    public float dayDuration;
    public float nightDuration;

    private float originalDayDur;
    private float originalNightDur;

    public void OnEquip(DefaultBehavior user)
    {
        originalDayDur = DayTimeController.Instance.dayDuration;
        originalNightDur = DayTimeController.Instance.nightDuration;
        DayTimeController.Instance.dayDuration = dayDuration;
        DayTimeController.Instance.nightDuration = nightDuration;
    }

    public void OnUnequip(DefaultBehavior user)
    {
        DayTimeController.Instance.dayDuration = originalDayDur;
        DayTimeController.Instance.nightDuration = originalNightDur;
    }
}
