/*
 * Each frame, rebuilds a stat buff from how far the owner's health is below threshold: the
 * current-to-max ratio in Percentage mode, raw health in Absolute mode. That gap divided by step
 * and rounded gives a step count. Every nonzero field of bonusPerStep becomes one StatModifier of
 * step count times that field. Last frame's modifiers are removed before new ones are added, so
 * they never pile up, and OnDestroy removes the final set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Berserk : MonoBehaviour
{
    public enum BerserkMode { Percentage, Absolute };

    public BerserkMode mode;

    /// <summary>
    /// Health level below which the bonus starts: a fraction of max health (0.5 is half) in
    /// Percentage mode, health points in Absolute mode.
    /// </summary>
    public float threshold;
    /// <summary>
    /// Size of one step of missing health, in the same unit as threshold; each step adds
    /// bonusPerStep once more.
    /// </summary>
    public float step;

    public CharacterStat bonusPerStep;
    /// <summary>
    /// Passed unchanged, together with priority, to every modifier CreateBuff makes.
    /// </summary>
    public StatModifier.Func bonusType;

    public int priority;

    DefaultBehavior behavior;

    /// <summary>
    /// Modifiers this component has added to behavior.stat and not yet removed; ClearCurrentBuff
    /// takes away exactly these.
    /// </summary>
    List<StatModifier> modifiers;

    void Start()
    {
        behavior = GetComponent<DefaultBehavior>();
        modifiers = new List<StatModifier>();
    }

    /// <summary>
    /// Runs every frame, so the buff follows health both down and back up; healing to threshold or
    /// above removes it.
    /// </summary>
    void Update()
    {
        switch (mode)
        {
            case BerserkMode.Percentage:
                PercentageBerserk();
                break;
            case BerserkMode.Absolute:
                AbsoluteBerserk();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Takes the last set of modifiers off the stats so the bonus does not outlive this component.
    /// </summary>
    void OnDestroy()
    {
        ClearCurrentBuff();
    }

    /// <summary>
    /// Adds one modifier for each nonzero field of bonusPerStep, checking eleven fields in the same
    /// way, with amount stepCount times that field. A zero field is skipped, but a stepCount of 0
    /// still adds modifiers of amount 0.
    /// </summary>
    void CreateBuff(int stepCount)
    {
        if (bonusPerStep.speed != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.speed,
                stat = StatModifier.Stat.Speed,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.jumpPower != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.jumpPower,
                stat = StatModifier.Stat.JumpPower,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.health != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.health,
                stat = StatModifier.Stat.Health,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.damage != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.damage,
                stat = StatModifier.Stat.Damage,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.aspd != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.aspd,
                stat = StatModifier.Stat.Aspd,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.force != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.force,
                stat = StatModifier.Stat.Force,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.regeneration != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.regeneration,
                stat = StatModifier.Stat.Regeneration,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.dodge != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.dodge,
                stat = StatModifier.Stat.Dodge,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.resistance != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.resistance,
                stat = StatModifier.Stat.Resistance,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.critChance != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.critChance,
                stat = StatModifier.Stat.CritChance,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
        if (bonusPerStep.critDamage != 0)
        {
            StatModifier m = new StatModifier
            {
                amount = stepCount * bonusPerStep.critDamage,
                stat = StatModifier.Stat.CritDamage,
                func = bonusType,
                priority = priority
            };

            behavior.stat.AddModifier(m);
            modifiers.Add(m);
        }
    }

    /// <summary>
    /// Removes each tracked modifier from the stats, then empties the list so a second call does
    /// nothing.
    /// </summary>
    void ClearCurrentBuff()
    {
        for (int i = 0; i < modifiers.Count; i++)
        {
            behavior.stat.RemoveModifier(modifiers[i]);
        }

        modifiers.Clear();
    }

    void PercentageBerserk()
    {
        float percentage = behavior.target.CurrentHealth / behavior.target.MaxHealth;

        if (percentage < threshold)
        {
            // Example: threshold 0.5, health ratio 0.2 and step 0.1 give (0.5 - 0.2) / 0.1 = 3
            // steps; a ratio of 0.42 gives 0.8, rounded to 1.
            int stepCount = Mathf.RoundToInt((threshold - percentage) / step);
            // Clearing before creating makes the new amounts replace last frame's rather than
            // stack on them.
            ClearCurrentBuff();
            CreateBuff(stepCount);
        }
        else
        {
            ClearCurrentBuff();
        }
    }

    void AbsoluteBerserk()
    {
        float health = behavior.target.CurrentHealth;

        if (health < threshold)
        {
            // Example: threshold 100, health 40 and step 25 give 60 / 25 = 2.4, rounded to 2
            // steps.
            int stepCount = Mathf.RoundToInt((threshold - health) / step);
            ClearCurrentBuff();
            CreateBuff(stepCount);
        }
        else
        {
            ClearCurrentBuff();
        }
    }
}
