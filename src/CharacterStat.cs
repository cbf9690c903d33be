/*
 * Holds a character's base stats and a list of modifiers, and builds the modified copy lazily. The
 * modified property rebuilds only when the cache is dirty. Adding, removing or clearing modifiers
 * sets the dirty flag, and SetDirty lets callers force or skip a rebuild after changing base
 * fields directly.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterStat
{
	public const int Skill1 = 3;

	public float aspd;
	public float critChance;
	public float critDamage;
	public float damage;
	public float dodge;
	public float force;
	public float health;
	public float jumpPower;
	public float regeneration;
	public float resistance;
	public float speed;

	private List<StatModifier> modifiers;
	private CharacterStat _modified;
	private bool dirty = true;

	public CharacterStat modified
	{
		get
		{
			if (dirty || _modified == null)
			{
				// The copy starts from the current base values with no modifiers or cache of its
				// own, so modifiers never change the base fields.
				_modified = (CharacterStat)MemberwiseClone();
				_modified.modifiers = null;
				_modified._modified = null;
				if (modifiers != null)
				{
					List<StatModifier> sorted = new List<StatModifier>(modifiers);
					// Modifiers apply in ascending priority, each reading the value the earlier
					// ones left. The stored list keeps its insertion order.
					sorted.Sort((a, b) => a.priority.CompareTo(b.priority));
					foreach (StatModifier m in sorted)
						_modified.Set(m.stat, m.Apply(_modified.Get(m.stat)));
				}
				dirty = false;
			}
			return _modified;
		}
	}

	public void AddModifier(StatModifier modifier)
	{
		if (modifiers == null)
			modifiers = new List<StatModifier>();
		modifiers.Add(modifier);
		dirty = true;
	}

	public void RemoveModifier(StatModifier modifier)
	{
		// Removing a modifier that is not in the list leaves the cache as it is.
		if (modifiers != null && modifiers.Remove(modifier))
			dirty = true;
	}

	public void ClearModifiers()
	{
		modifiers = null;
		dirty = true;
	}

	public void SetDirty(bool value)
	{
		dirty = value;
	}

	/// <summary>
	/// Get and Set map each Stat to its field. Any value without its own case falls through to
	/// speed.
	/// </summary>
	private float Get(StatModifier.Stat stat)
	{
		switch (stat)
		{
			case StatModifier.Stat.Aspd: return aspd;
			case StatModifier.Stat.CritChance: return critChance;
			case StatModifier.Stat.CritDamage: return critDamage;
			case StatModifier.Stat.Damage: return damage;
			case StatModifier.Stat.Dodge: return dodge;
			case StatModifier.Stat.Force: return force;
			case StatModifier.Stat.Health: return health;
			case StatModifier.Stat.JumpPower: return jumpPower;
			case StatModifier.Stat.Regeneration: return regeneration;
			case StatModifier.Stat.Resistance: return resistance;
			default: return speed;
		}
	}

	private void Set(StatModifier.Stat stat, float value)
	{
		switch (stat)
		{
			case StatModifier.Stat.Aspd: aspd = value; break;
			case StatModifier.Stat.CritChance: critChance = value; break;
			case StatModifier.Stat.CritDamage: critDamage = value; break;
			case StatModifier.Stat.Damage: damage = value; break;
			case StatModifier.Stat.Dodge: dodge = value; break;
			case StatModifier.Stat.Force: force = value; break;
			case StatModifier.Stat.Health: health = value; break;
			case StatModifier.Stat.JumpPower: jumpPower = value; break;
			case StatModifier.Stat.Regeneration: regeneration = value; break;
			case StatModifier.Stat.Resistance: resistance = value; break;
			default: speed = value; break;
		}
	}
}
