/*
 * Asset holding a character's upgrade slots in parallel arrays indexed by slot, so calTypes,
 * initValues, upgrades, prefixes, suffixes, bonuses and an optional formats array must line up.
 * GetUpgrade combines a slot's raw value at a level from UpgradeData with its initial value
 * according to its CalculationType, and GetUpgradeString turns it into display text. Cost, count,
 * tier and max-level queries forward to the slot's UpgradeData, and ApplyBonus hands the tier
 * derived from the level to the slot's bonus.
 */
using UnityEngine;



public class UpgradeBundle : ScriptableObject
{
    public enum CalculationType
    {
        Direct, DirectMultiply, PlusOne, PlusOneMultiply, ClampOne, ClampOneMultiply, DirectAdd
    };

    public CalculationType[] calTypes;
    public float[] initValues;
    public UpgradeData[] upgrades;

    public string[] prefixes;
    public string[] suffixes;
    public string[] formats;

    public UpgradeBonus[] bonuses;

    public float GetInitValues(int index)
    {
        return initValues[index];
    }

    /// <summary>
    /// With an initial value of 100 and a raw value of 0.2: DirectMultiply gives 20, DirectAdd
    /// 100.2, PlusOneMultiply 120, and ClampOneMultiply 100, since the raw value is raised to 1.
    /// </summary>
    public float GetUpgrade(int index, int level)
    {
        CalculationType calType = calTypes[index];
        switch (calType)
        {
            case CalculationType.Direct: return upgrades[index].GetValue(level);
            case CalculationType.DirectMultiply: return initValues[index] * upgrades[index].GetValue(level);
            case CalculationType.DirectAdd: return initValues[index] + upgrades[index].GetValue(level);
            case CalculationType.PlusOne: return 1 + upgrades[index].GetValue(level);
            case CalculationType.PlusOneMultiply: return initValues[index] * (1 + upgrades[index].GetValue(level));
            case CalculationType.ClampOne: return Mathf.Max(1f, upgrades[index].GetValue(level));
            case CalculationType.ClampOneMultiply: return initValues[index] * Mathf.Max(1f, upgrades[index].GetValue(level));
            default:
                return 0;
        }
    }

    public string GetUpgradeString(int index, int level)
    {
        string format = null;
        // Formats are optional per slot; a missing entry falls back to "0.#", so 12.34 shows as
        // "12.3".
        if(formats == null || formats.Length <= index)
        {
            format = "0.#";
        }
        else
        {
            format = formats[index];
        }
        return prefixes[index] + GetUpgrade( index, level).ToString(format) + suffixes[index];
    }

    public int GetUpgradeCost(int index, int level)
    {
        return upgrades[index].GetCost(level);
    }

    public int GetUpgradeCount(int index)
    {
        return upgrades[index].Count;
    }

    public int GetBonusTier(int index, int level)
    {
        return upgrades[index].GetBonusTier(level);
    }

    public string GetBonusDescription(int index, int tier)
    {
        return bonuses[index].GetBonusDescription(tier);
    }

    public void ApplyBonus( int index, int level, DefaultBehavior behavior)
    {
        bonuses[index].ApplyBonus(behavior, GetBonusTier(index, level));
    }

    /// <summary>
    /// Levels run from 0 to Count; a slot is maxed once the level reaches the number of level
    /// entries.
    /// </summary>
    public bool IsMaxLevel(int index, int level)
    {
        return level >= upgrades[index].Count;
    }
}
