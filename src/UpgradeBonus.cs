/*
 * Base bonus asset whose apply does nothing and whose description returns na unlocalized.
 */
using UnityEngine;

public class UpgradeBonus : ScriptableObject
{
    public string na;

    public virtual void ApplyBonus(DefaultBehavior behavior, int tier)
    {
    }

    public virtual string GetBonusDescription(int tier)
    {
        return na;
    }
}
