/*
 * Raises the player's damage stat by a multiplier and a flat amount while applied. Both modifiers
 * are built on first use and cached, so Remove passes the same values Apply added, and later edits
 * to the fields are ignored. The description shows the percentage when one is set, otherwise the
 * flat amount.
 */
using System;
using UnityEngine;

public class IncreaseAttackEffect : SkinEffect
{
    public float proportionalIncrease;
    public float staticIncrease;
    private StatModifier? _mulModifier;
    private StatModifier? _addModifier;

    private StatModifier mulModifier
    {
        get
        {
            if (!_mulModifier.HasValue)
            {
                // The amount is a factor, so proportionalIncrease 0.25 gives a multiplier of 1.25.
                _mulModifier = new StatModifier()
                {
                    amount = 1 + proportionalIncrease,
                    stat = StatModifier.Stat.Damage,
                    func = StatModifier.Func.Mul
                };
            }

            return _mulModifier.Value;
        }
    }

    private StatModifier addModifier
    {
        get
        {
            if (!_addModifier.HasValue)
            {
                _addModifier = new StatModifier()
                {
                    amount = staticIncrease,
                    stat = StatModifier.Stat.Damage,
                    func = StatModifier.Func.Add
                };
            }

            return _addModifier.Value;
        }
    }

    public override void Apply(PlayerBehavior player)
    {
        player.stat.AddModifier(mulModifier);
        player.stat.AddModifier(addModifier);
    }

    public override void Remove(PlayerBehavior player)
    {
        player.stat.RemoveModifier(mulModifier);
        player.stat.RemoveModifier(addModifier);
    }

    public override string GetDescription()
    {
        string temp = Localization.Get(description);
        // Example: 0.125 prints as 12.5, while a staticIncrease of 3.6 prints as 4 under format
        // "0".
        if (proportionalIncrease > 0)
        {
            return temp.Replace("<value>", (proportionalIncrease * 100).ToString("0.#"));
        }
        return temp.Replace("<value>", staticIncrease.ToString("0"));
    }
}
