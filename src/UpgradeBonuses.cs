/*
 * Bonus assets that turn an upgrade's bonus tier into changes on a character's DefaultBehavior
 * plus a localized description. Tiers come from UpgradeBundle.ApplyBonus as level divided by five.
 * Many read per-tier arrays indexed directly by tier, so those arrays need an entry at index 0;
 * BonusRegeneration alone shifts by one. Some reuse or add a component, some cast the weapon or
 * target to a concrete type, and others add stat modifiers. Descriptions replace <value>
 * placeholders in localized text, and most fall back to localized na at tier 0.
 */
using UnityEngine;

/// <summary>
/// Writes absorb[tier] even at tier 0, so absorb needs an entry at index 0; the description shows
/// the ratio as a percentage, e.g. 0.15 becomes "15".
/// </summary>
public class BonusAbsorbHealth : UpgradeBonus
{
    public float[] absorb;

    public string description;

    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        ((SummonerTarget)behavior.target).absorbRatio = absorb[tier];
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            return Localization.Get(description).Replace("<value>", (absorb[tier] * 100).ToString());
        }
        return Localization.Get(na);
    }
}

public class BonusArmorBreak : UpgradeBonus
{
    public float[] amount;
    public float[] duration;
    public int[] maxStack;
    public GameObject[] effect;

    public string desc;

    /// <summary>
    /// Reuses an existing ArmorBreakOnHit or adds one, so repeated application overwrites its
    /// values rather than stacking components; tier 0 changes nothing.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        if (tier > 0)
        {
            ArmorBreakOnHit abh = behavior.GetComponent<ArmorBreakOnHit>();
            if (abh == null)
            {
                abh = behavior.gameObject.AddComponent<ArmorBreakOnHit>();
            }
            abh.amount = amount[tier];
            abh.duration = duration[tier];
            abh.maxStack = maxStack[tier];
            abh.effect = effect[tier];
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            // amount uses the "p" percent format, and duration uses "0.#", so 2.0 prints "2" and
            // 1.5 prints "1.5".
            return Localization.Get(desc).Replace("<value1>", amount[tier].ToString("p")).Replace("<value2>", duration[tier].ToString("0.#")).Replace("<value3>", maxStack[tier].ToString());
        }
        return Localization.Get(na);
    }
}

public class BonusBerserk : UpgradeBonus
{
    public Berserk.BerserkMode[] mode;
    public float[] threshold;
    public float[] step;
    public CharacterStat[] bonusPerStep;

    public StatModifier.Func[] bonusType;
    public int[] priority;

    public string[] desc;

    /// <summary>
    /// Same reuse-or-add pattern as armor break, copying all six per-tier values into the Berserk
    /// component.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        if (tier > 0)
        {
            Berserk berserk = behavior.GetComponent<Berserk>();
            if (berserk == null)
            {
                berserk = behavior.gameObject.AddComponent<Berserk>();
            }
            berserk.mode = mode[tier];
            berserk.threshold = threshold[tier];
            berserk.step = step[tier];
            berserk.bonusPerStep = bonusPerStep[tier];
            berserk.bonusType = bonusType[tier];
            berserk.priority = priority[tier];
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            // Each tier has its own description key rather than a placeholder.
            return Localization.Get(desc[tier]);
        }
        return Localization.Get(na);
    }
}

public class BonusBurn : UpgradeBonus
{
    public string explodeDesc;
    public string wallDesc;

    public float explode1;
    public float explode2;
    public float wofDuration1;
    public float wofDuration2;

    /// <summary>
    /// Tier 1 sets corpse explosion only; tier 2 adds the wall with the first duration; tier 3
    /// raises the explosion; tier 4 and above also raise the wall duration; tier 0 clears both.
    /// Tiers above 4 behave as 4.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        FireBallWeapon weapon = (FireBallWeapon)behavior.weapon;
        if (tier >= 4)
        {
            weapon.explodingCorpseDamage = explode2;
            weapon.wofDuration = wofDuration2;
        }
        else if (tier >= 3)
        {
            weapon.explodingCorpseDamage = explode2;
            weapon.wofDuration = wofDuration1;
        }
        else if (tier >= 2)
        {
            weapon.explodingCorpseDamage = explode1;
            weapon.wofDuration = wofDuration1;
        }
        else if (tier >= 1)
        {
            weapon.explodingCorpseDamage = explode1;
            weapon.wofDuration = 0;
        }
        else
        {
            weapon.explodingCorpseDamage = 0;
            weapon.wofDuration = 0;
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier >= 4)
        {
            // The description follows the same steps as ApplyBonus, adding the wall line only from
            // tier 2 up.
            return Localization.Get(explodeDesc).Replace("<value>", explode2.ToString()) + "\n" + Localization.Get(wallDesc).Replace("<value>", wofDuration2.ToString());
        }
        else if (tier >= 3)
        {
            return Localization.Get(explodeDesc).Replace("<value>", explode2.ToString()) + "\n" + Localization.Get(wallDesc).Replace("<value>", wofDuration1.ToString());
        }
        else if (tier >= 2)
        {
            return Localization.Get(explodeDesc).Replace("<value>", explode1.ToString()) + "\n" + Localization.Get(wallDesc).Replace("<value>", wofDuration1.ToString());
        }
        else if (tier >= 1)
        {
            return Localization.Get(explodeDesc).Replace("<value>", explode1.ToString());
        }
        return Localization.Get(na);
    }
}

public class BonusComboStrike : UpgradeBonus
{
    public float[] damageScales;

    public string[] descriptions;

    /// <summary>
    /// maxCombo is 2 at tier 0, tier + 2 for tiers 1 to 3, and 5 above that, so tiers 3 and 4 both
    /// give 5.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        SpartanSpear weapon = (SpartanSpear)behavior.weapon;

        if (tier == 0)
        {
            weapon.maxCombo = 2;
        }
        else if (tier <= 3)
        {
            weapon.maxCombo = tier + 2;
        }
        else
        {
            weapon.maxCombo = 5;
        }

        // Tier 4 gives a final force scale of 2.5 and a shake of 0.125; tier 0 gives 1 and 0.
        weapon.finalForceScale = 1 + tier * 0.375f;

        weapon.shakeAmount = tier * 0.03125f;

        // Entries up to the tier copy the asset's scales at the same index, and later entries
        // repeat the scale at the tier: with five weapon entries and tier 2 the result is d0, d1,
        // d2, d2, d2.
        for (int i = 0; i < weapon.damageScales.Length; i++)
        {
            if(i > tier)
            {
                weapon.damageScales[i] = damageScales[tier];
            }
            else
            {
                weapon.damageScales[i] = damageScales[i];
            }
        }
    }

    public override string GetBonusDescription(int tier)
    {
        // No na fallback: descriptions needs an entry for every tier including 0.
        return Localization.Get(descriptions[tier]);
    }
}

public class BonusCritical : UpgradeBonus
{
    public float baseCrit;
    public float baseCritDamage;

    public float critChance;
    public float critDamagePerTier;

    public string description;

    /// <summary>
    /// The chance amount is critChance minus baseCrit, the same at every tier; the damage amount is
    /// 1 + critDamagePerTier * tier minus baseCritDamage, e.g. 0.25 per tier, tier 2, base 1.2
    /// gives 0.3. Both are added only when tier is above 0.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        StatModifier critC = new StatModifier()
        {
            amount = critChance - baseCrit,
            stat = StatModifier.Stat.CritChance,
            func = StatModifier.Func.Add
        };
        StatModifier critD = new StatModifier()
        {
            amount = 1 + critDamagePerTier * tier - baseCritDamage,
            stat = StatModifier.Stat.CritDamage,
            func = StatModifier.Func.Add
        };
        if (tier > 0)
        {
            behavior.stat.AddModifier(critC);
            behavior.stat.AddModifier(critD);
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            // With 0.25 per tier at tier 2 the text shows "150".
            return Localization.Get(description).Replace("<value>", (100 + critDamagePerTier * tier * 100).ToString());
        }
        return Localization.Get(na);
    }
}

public class BonusDodge : UpgradeBonus
{
    public float bonusDodgePerTier;

    public string description;

    /// <summary>
    /// The modifier is added even at tier 0, with amount 0.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        StatModifier dodge = new StatModifier()
        {
            amount = tier * bonusDodgePerTier,
            stat = StatModifier.Stat.Dodge,
            func = StatModifier.Func.NormalizedAdd
        };
        behavior.stat.AddModifier(dodge);
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            // With 0.05 per tier at tier 3 the text shows "15".
            return Localization.Get(description).Replace("<value>", (tier * bonusDodgePerTier * 100).ToString("0.#"));
        }
        return Localization.Get(na);
    }
}

public class BonusExplodingBody : UpgradeBonus
{
    public LayerMask filter;

    public float[] radius;
    public float[] damageThreshold;
    public float[] damages;
    public GameObject effect;
    public Vector3[] effectScales;

    public string desc;

    /// <summary>
    /// filter and effect are shared by all tiers, while radius, threshold, damage and effect scale
    /// come from the arrays at the tier; the component is reused if present.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        if (tier > 0)
        {
            ExplodingBody eb = behavior.GetComponent<ExplodingBody>();
            if (eb == null)
            {
                eb = behavior.gameObject.AddComponent<ExplodingBody>();
            }
            eb.radius = radius[tier];
            eb.filter = filter;
            eb.damageThreshold = damageThreshold[tier];
            eb.damage = damages[tier];
            eb.effect = effect;
            eb.effectScale = effectScales[tier];
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            return Localization.Get(desc).Replace("<value1>", damages[tier].ToString("0.#")).Replace("<value2>",damageThreshold[tier].ToString("0.#"));
        }
        return Localization.Get(na);
    }
}

public class BonusLeech : UpgradeBonus
{
    public float[] amount;
    public GameObject[] effect;

    public string desc;

    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        // Reuses or adds LifeOnHit and copies the tier's amount and effect; tier 0 changes
        // nothing.
        if (tier > 0)
        {
            LifeOnHit loh = behavior.GetComponent<LifeOnHit>();
            if (loh == null)
            {
                loh = behavior.gameObject.AddComponent<LifeOnHit>();
            }
            loh.amount = amount[tier];
            loh.effect = effect[tier];
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            return Localization.Get(desc).Replace("<value>", amount[tier].ToString("0.#"));
        }
        return Localization.Get(na);
    }
}

public class BonusMeleeDamage : UpgradeBonus
{
    public float[] scales;

    public string description;

    /// <summary>
    /// Applied at every tier, so scales[0] becomes the melee scale at tier 0 and scales needs that
    /// entry.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        ((FireBallWeapon)behavior.weapon).meleeScale = scales[tier];
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            return Localization.Get(description).Replace("<value>", (scales[tier] * 100).ToString());
        }
        return Localization.Get(na);
    }
}

public class BonusMultishot : UpgradeBonus
{
    public string hyperDesc;
    public string multiDesc;

    /// <summary>
    /// Tier 0 gives 2 shots and no pierce, tier 1 gives 3 shots, tier 2 adds 10 pierce, tier 3
    /// gives 5 shots, and tier 4 and above raise pierce to 30.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        BowWeapon weapon = (BowWeapon)behavior.weapon;
        if (tier >= 4)
        {
            weapon.hyperPierceChance = 30;
            weapon.multiShotCount = 5;
        }
        else if (tier >= 3)
        {
            weapon.hyperPierceChance = 10;
            weapon.multiShotCount = 5;
        }
        else if (tier >= 2)
        {
            weapon.hyperPierceChance = 10;
            weapon.multiShotCount = 3;
        }
        else if (tier >= 1)
        {
            weapon.hyperPierceChance = 0;
            weapon.multiShotCount = 3;
        }
        else
        {
            weapon.hyperPierceChance = 0;
            weapon.multiShotCount = 2;
        }
    }

    public override string GetBonusDescription(int tier)
    {
        // The numbers in these texts are literals and must be changed together with those in
        // ApplyBonus.
        if (tier >= 4)
        {
            return Localization.Get(multiDesc).Replace("<value>", "5") + "\n" + Localization.Get(hyperDesc).Replace("<value>", "30");
        }
        else if (tier >= 3)
        {
            return Localization.Get(multiDesc).Replace("<value>", "5") + "\n" + Localization.Get(hyperDesc).Replace("<value>", "10");
        }
        else if (tier >= 2)
        {
            return Localization.Get(multiDesc).Replace("<value>", "3") + "\n" + Localization.Get(hyperDesc).Replace("<value>", "10");
        }
        else if (tier >= 1)
        {
            return Localization.Get(multiDesc).Replace("<value>", "3");
        }
        return Localization.Get(na);
    }
}

public class BonusPowerSkill : UpgradeBonus
{
    public float baseTime;
    public float[] timeReductions;

    public string description;

    /// <summary>
    /// Applied at every tier: baseTime 10 with a reduction of 0.2 gives a cooldown cut of 12.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        behavior.powerSkill.defaultCooldownCut = baseTime * (1 + timeReductions[tier]);
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            return Localization.Get(description).Replace("<value>", (timeReductions[tier] * 100).ToString());
        }
        return Localization.Get(na);
    }
}

public class BonusProjectileChange : UpgradeBonus
{
    public BasicProjectile[] projectiles;

    public string[] descriptions;

    /// <summary>
    /// Swaps the projectile at every tier including 0, so projectiles needs an entry per tier.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        ((RangedWeapon)behavior.weapon).projectile = projectiles[tier];
    }

    public override string GetBonusDescription(int tier)
    {
        return Localization.Get(descriptions[tier]);
    }
}

public class BonusRegeneration : UpgradeBonus
{
    public float[] regenPerTier;

    public string description;

    /// <summary>
    /// Arrays are shifted by one here: regenPerTier[0] belongs to tier 1, and tier 0 adds nothing.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        if (tier > 0)
        {
            StatModifier regen = new StatModifier()
            {
                amount = regenPerTier[tier - 1],
                stat = StatModifier.Stat.Regeneration,
                func = StatModifier.Func.Add
            };
            behavior.stat.AddModifier(regen);
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            return Localization.Get(description).Replace("<value>", regenPerTier[tier - 1].ToString());
        }
        return Localization.Get(na);
    }
}

public class BonusShieldForce : UpgradeBonus
{
    public string counterDesc;
    public string barrierDesc;

    /// <summary>
    /// Counter chance is 10, 15, 20 and 25 for tiers 1 to 4, with higher tiers treated as 4;
    /// barrier chance is set to 0 at every tier.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        SpartanTarget target = (SpartanTarget)behavior.target;
        if (tier >= 4)
        {
            target.counterChance = 25;
            target.barrierChance = 0;
        }
        else if (tier >= 3)
        {
            target.counterChance = 20;
            target.barrierChance = 0;
        }
        else if (tier >= 2)
        {
            target.counterChance = 15;
            target.barrierChance = 0;
        }
        else if (tier >= 1)
        {
            target.counterChance = 10;
            target.barrierChance = 0;
        }
        else
        {
            target.counterChance = 0;
            target.barrierChance = 0;
        }
    }

    public override string GetBonusDescription(int tier)
    {
        // These percentages are literals that must match the values in ApplyBonus.
        if (tier >= 4)
        {
            return Localization.Get(counterDesc).Replace("<value>", "25");
        }
        else if (tier >= 3)
        {
            return Localization.Get(counterDesc).Replace("<value>", "20");
        }
        else if (tier >= 2)
        {
            return Localization.Get(counterDesc).Replace("<value>", "15");
        }
        else if (tier >= 1)
        {
            return Localization.Get(counterDesc).Replace("<value>", "10");
        }
        return Localization.Get(na);
    }
}

public class BonusStunOnHit : UpgradeBonus
{
    public int[] chances;
    public float[] durations;

    public string description;

    /// <summary>
    /// chances and durations are indexed by tier, so index 0 is never read; tier 0 changes nothing.
    /// </summary>
    public override void ApplyBonus(DefaultBehavior behavior, int tier)
    {
        if(tier > 0)
        {
            StunOnHit stun = behavior.gameObject.AddComponent<StunOnHit>();
            stun.chance = chances[tier];
            stun.duration = durations[tier];
        }
    }

    public override string GetBonusDescription(int tier)
    {
        if (tier > 0)
        {
            return Localization.Get(description).Replace("<value1>", chances[tier].ToString()).Replace("<value2>", durations[tier].ToString());
        }
        return Localization.Get(na);
    }
}
