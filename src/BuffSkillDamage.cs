using UnityEngine;

/// <summary>
/// Buff the damage of user's skill. If the user doesn't have any skill, this function wil do nothing.
/// </summary>
public class BuffSkillDamage : IItemFunctionEquip, IItemFunctionUnequip, IEquippable
{
    public float bonusDamage;
    public float bonusDamageFlat;

    /// <summary>
    /// bonusDamage is a fraction of baseDamage; with baseDamage 40, bonusDamage 0.25 and flat 5,
    /// the skill gains 15.
    /// </summary>
    public void OnEquip(DefaultBehavior user)
    {
        if (user.powerSkill != null)
        {
            user.powerSkill.bonusDamage += bonusDamage * user.powerSkill.baseDamage;
            user.powerSkill.bonusDamage += bonusDamageFlat;
        }
    }

    /// <summary>
    /// Exact reversal only holds if baseDamage is the same as when equipped.
    /// </summary>
    public void OnUnequip(DefaultBehavior user)
    {
        if (user.powerSkill != null)
        {
            user.powerSkill.bonusDamage -= bonusDamageFlat;
            user.powerSkill.bonusDamage -= bonusDamage * user.powerSkill.baseDamage;
        }
    }
}
