/*
 * Extends DefaultBehavior for the player: OnDead raises OnPlayerDeath, skins are swapped through
 * SkinEffectManager, and upgrade levels are written into the stats before health is refilled.
 */
using System;
using UnityEngine;

public class PlayerBehavior : DefaultBehavior
{
	public PlayerCharacter pcData;
	public event Action OnPlayerDeath;

	private PlayerSkin _skin;

	private void OnDead()
	{
		if (OnPlayerDeath != null)
			OnPlayerDeath();
	}

	public void Move()
	{
		motion.enabled = true;
	}

	public void SetSkin(PlayerSkin skin)
	{
		if (_skin != null)
			SkinEffectManager.Instance.Remove(this, _skin);
		_skin = skin;
		if (skin == null)
			return;
		if (skin.animator != null)
			animator.runtimeAnimatorController = skin.animator;
		SkinEffectManager.Instance.Apply(this, skin);
	}

	public void SetUpgrade()
	{
		SetUpgrade(-1);
	}

	public void SetUpgrade(int level)
	{
		UpgradeBundle bundle = pcData.upgrade.bundle;
		for (int i = 0; i < bundle.upgrades.Length; i++)
		{
			// A fixed level is clamped for each upgrade, so level 5 with 3 steps uses step 2; -1
			// reads each upgrade's own stored level instead.
			int l = level >= 0 ? Mathf.Min(level, bundle.GetUpgradeCount(i) - 1) : pcData.upgrade.GetUpgradeLevel(i);
			float value = bundle.GetUpgrade(i, l);
			if (i == 0)
				stat.health = value;
			else if (i == 1)
				stat.damage = value;
			else if (i == CharacterStat.Skill1 && powerSkill != null)
				powerSkill.ratio = bundle.GetUpgradeCount(i) > 1 ? l / (bundle.GetUpgradeCount(i) - 1f) : 1f;
			if (bundle.bonuses != null && i < bundle.bonuses.Length && bundle.bonuses[i] != null)
				bundle.ApplyBonus(i, l, this);
		}
		stat.SetDirty(true);
		target.UpdateHealth();
	}
}
