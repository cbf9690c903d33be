/*
 * Registers, for each of the three heroes, three icon sprites and one UpgradeBundle asset named
 * "Upgrade" plus the capitalised hero name. Every bundle has four upgrades, Health, Damage,
 * Special and Skill. Each upgrade uses PlusOneMultiply, empty prefixes and suffixes, and the same
 * five-level table. The bundle also carries four bonus objects, listed in the same order as the
 * upgrades.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// What the character table names by resource: the icons and each character's UpgradeBundle (health, damage, special, skill; five levels each, a bonus tier at the fifth).
	public static partial class Boot
	{
		static void BuildCharacterData()
		{
			foreach (string who in new[] { "hoplite", "archer", "oracle" })
			{
				foreach (string kind in new[] { "icon_", "icon_wide_", "icon_skill_" })
					Build.Asset(kind + who, Build.Sprite(kind + who));
				// "hoplite" becomes "Hoplite", so the asset is "UpgradeHoplite".
				string name = char.ToUpperInvariant(who[0]) + who.Substring(1);
				UpgradeBundle bundle = Build.Asset("Upgrade" + name, ScriptableObject.CreateInstance<UpgradeBundle>());
				string[] upgrades = { "Health", "Damage", "Special", "Skill" };
				bundle.calTypes = new UpgradeBundle.CalculationType[upgrades.Length];
				// Starting values in upgrade order: Health 100, Damage 10, Special 1, Skill 1.
				bundle.initValues = new[] { 100f, 10f, 1f, 1f };
				bundle.upgrades = new UpgradeData[upgrades.Length];
				bundle.prefixes = new string[upgrades.Length];
				bundle.suffixes = new string[upgrades.Length];
				// Dodge, Critical, a plain UpgradeBonus and PowerSkill, in the same order as the
				// upgrades; only the plain one keeps its defaults apart from na.
				bundle.bonuses = new UpgradeBonus[] { ScriptableObject.CreateInstance<BonusDodge>(), ScriptableObject.CreateInstance<BonusCritical>(), ScriptableObject.CreateInstance<UpgradeBonus>(), ScriptableObject.CreateInstance<BonusPowerSkill>() };
				((BonusDodge)bundle.bonuses[0]).bonusDodgePerTier = 0.05f;
				((BonusDodge)bundle.bonuses[0]).description = "upgrade.bonus.Dodge";
				BonusCritical critical = (BonusCritical)bundle.bonuses[1];
				critical.critChance = 0.1f;
				critical.baseCritDamage = 1f;
				critical.critDamagePerTier = 0.5f;
				critical.description = "upgrade.bonus.Critical";
				BonusPowerSkill skill = (BonusPowerSkill)bundle.bonuses[3];
				skill.baseTime = 2f;
				// Two reduction entries, 0 and 0.5.
				skill.timeReductions = new[] { 0f, 0.5f };
				skill.description = "upgrade.bonus.Skill";
				foreach (UpgradeBonus bonus in bundle.bonuses) bonus.na = "upgrade.bonus.NA";
				for (int i = 0; i < upgrades.Length; i++)
				{
					bundle.calTypes[i] = UpgradeBundle.CalculationType.PlusOneMultiply;
					bundle.prefixes[i] = bundle.suffixes[i] = "";
					UpgradeData data = bundle.upgrades[i] = ScriptableObject.CreateInstance<UpgradeData>();
					data.upgradeName = "upgrade.name." + upgrades[i];
					data.description = "upgrade.desc." + upgrades[i];
					// Lower-cased upgrade name: "icon_upgrade_health".
					data.icon = "icon_upgrade_" + upgrades[i].ToLowerInvariant();
					data.levelList = new List<UpgradeLevel>();
					// Value grows by 0.1 and cost doubles per level: level 1 is 0.1 for 100, 3 is
					// 0.3 for 400, 5 is 0.5 for 1600.
					for (int level = 1; level <= 5; level++) data.levelList.Add(new UpgradeLevel { value = 0.1f * level, cost = 100 << (level - 1) });
				}
			}
		}
	}
}
