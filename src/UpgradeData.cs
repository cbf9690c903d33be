/*
 * One upgrade's name, description and icon keys plus its ordered levels. GetValue returns 0 at
 * level 0, and the entry at level - 1 for higher levels, capped at the last entry. The bonus tier
 * is level / 5, so level 12 is tier 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeData : ScriptableObject
{
    public string upgradeName;
    public string description;
    public string icon;

    public List<UpgradeLevel> levelList;

    public float GetValue(int level)
    {
        if(level > 0)
        {
            level = Mathf.Min(level, levelList.Count);
            return levelList[level - 1].value;
        }
        return 0;
    }

    /// <summary>
    /// Returns the cost of buying the next level, stored at index level, and -1 once no entry
    /// remains.
    /// </summary>
    public int GetCost(int level)
    {
        if (level < levelList.Count)
        {
            level = Mathf.Min(level, levelList.Count);
            return levelList[level].cost;
        }
        return -1;
    }

    public int GetBonusTier(int level)
    {
        return level / 5;
    }

    public int Count { get { return levelList.Count; } }
}

[System.Serializable]
public class UpgradeLevel
{
    public float value;
    public int cost;
}
