/*
 * Multiplies the owner's speed and attack-speed stats by rageMultiplier at night and removes the
 * multipliers by day, following the day-time controller's callbacks. The isRage flag guards both
 * directions, so the modifiers are never added or removed twice in a row.
 */
using UnityEngine;

public class NightRage : MonoBehaviour
{
    public float rageMultiplier;

    private DefaultBehavior behavior;
    private bool isRage;
    private StatModifier speedModifier;
    private StatModifier cdModifier;

    /// <summary>
    /// The modifiers are built here from rageMultiplier, so changing the field after Awake does not
    /// change them.
    /// </summary>
    private void Awake()
    {
        behavior = GetComponent<DefaultBehavior>();
        speedModifier = new StatModifier()
        {
            amount = rageMultiplier,
            stat = StatModifier.Stat.Speed,
            func = StatModifier.Func.Mul
        };

        cdModifier = new StatModifier()
        {
            amount = rageMultiplier,
            stat = StatModifier.Stat.Aspd,
            func = StatModifier.Func.Mul
        };
    }

    private void Start()
    {
        // Applies the current time of day immediately, passing 0 as the transition time, before
        // subscribing to later changes.
        if (DayTimeController.Instance.State == TimeState.Day)
        {
            OnDay(0);
        }
        else
        {
            OnNight(0);
        }

        DayTimeController.Instance.AddListener(OnNight, OnDay);
    }

    private void OnNight(float transTime)
    {
        if (!isRage)
        {
            isRage = true;
            behavior.stat.AddModifier(speedModifier);
            behavior.stat.AddModifier(cdModifier);
        }
    }

    private void OnDay(float transTime)
    {
        if (isRage)
        {
            isRage = false;
            behavior.stat.RemoveModifier(speedModifier);
            behavior.stat.RemoveModifier(cdModifier);
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes so the controller stops calling back into a destroyed component.
        DayTimeController.Instance.RemoveListener(OnNight, OnDay);
    }
}
