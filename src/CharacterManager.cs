using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The roster: characters and levels from the data file, skins read afresh with their mission
/// status, and per character level, experience and stamina kept by PlayerDataManager. Stamina
/// comes back one point every STAMINA_TIME seconds of Unix time.
/// </summary>
public static class CharacterManager
{
	const float STAMINA_TIME = 600f;
	const int SPEED_UP_PRICE = 10;

	public static event Action<PlayerCharacter, int, int> onStaminaUse;

	public static PlayerCharacter trialCharacter;
	public static PlayerSkin trialSkin;

	public static List<Dictionary<string, object>> levelData { get; private set; }
	public static object asyncResult { get; private set; }

	static PlayerCharacter[] _characters;

	static PlayerDataManager pdm { get { return PlayerDataManager.Instance; } }

	/// <summary>
	/// Loaded once, so the remote status set during the sync outlives later reads.
	/// </summary>
	static PlayerCharacter[] characters
	{
		get
		{
			if (_characters == null)
			{
				var rows = SQLite.ExecuteQuery("SELECT * FROM character ORDER BY id");
				_characters = new PlayerCharacter[rows.Count];
				for (int i = 0; i < rows.Count; i++)
				{
					_characters[i] = new PlayerCharacter(rows[i]);
				}
			}
			return _characters;
		}
	}

	public static void Initialize()
	{
		levelData = SQLite.ExecuteQuery("SELECT * FROM level ORDER BY id");
	}

	#region Characters and skins
	public static PlayerCharacter[] GetAllCharacters()
	{
		return characters;
	}

	public static PlayerCharacter GetCharacter(int id)
	{
		foreach (var pc in characters)
		{
			if (pc.id == id) return pc;
		}
		return null;
	}

	public static PlayerSkin[] GetAllSkin()
	{
		var rows = SQLite.ExecuteQuery("SELECT * FROM skin_with_unlockables ORDER BY id");
		var skins = new PlayerSkin[rows.Count];
		for (int i = 0; i < rows.Count; i++)
		{
			skins[i] = new PlayerSkin(rows[i]);
		}
		return skins;
	}

	public static PlayerSkin GetSkinByUnlockId(int unlockId)
	{
		foreach (var skin in GetAllSkin())
		{
			if (skin.unlockId == unlockId) return skin;
		}
		return null;
	}

	static IEnumerator GetAllCharactersCo()
	{
		yield return null;
		asyncResult = characters;
	}

	public static Coroutine GetAllCharactersAsync()
	{
		return Coroutiner.StartCoroutineDelegate(GetAllCharactersCo());
	}

	static IEnumerator GetCharacterCo(int id)
	{
		yield return null;
		asyncResult = GetCharacter(id);
	}

	public static Coroutine GetCharacterAsync(int id)
	{
		return Coroutiner.StartCoroutineDelegate(GetCharacterCo(id));
	}

	static IEnumerator GetAllSkinCo(int[] charIds)
	{
		yield return null;
		var skins = new List<PlayerSkin>();
		foreach (var skin in GetAllSkin())
		{
			if (Array.IndexOf(charIds, skin.charId) >= 0) skins.Add(skin);
		}
		asyncResult = skins.ToArray();
	}

	public static Coroutine GetAllSkinAsync(int[] charIds)
	{
		return Coroutiner.StartCoroutineDelegate(GetAllSkinCo(charIds));
	}

	public static void SetRemoteStatus(int charId, bool status)
	{
		var pc = GetCharacter(charId);
		if (pc != null) pc.remoteStatus = status;
	}
	#endregion

	#region Selection
	public static PlayerCharacter selectedCharacter { get { return GetCharacter(pdm.data.selectedChar); } }

	public static PlayerSkin selectedSkin
	{
		get
		{
			foreach (var skin in GetAllSkin())
			{
				if (skin.id == pdm.data.selectedSkin) return skin;
			}
			return null;
		}
	}

	public static void SelectCharacter(PlayerCharacter pc)
	{
		pdm.SaveUsedCharacter(pc.id, pdm.data.selectedSkin);
	}

	public static void SelectSkin(PlayerSkin skin)
	{
		pdm.SaveUsedCharacter(pdm.data.selectedChar, skin.id);
	}
	#endregion

	#region Buying
	public static Promotion GetPromotion(PlayerCharacter pc)
	{
		return GetPromotion(Promotion.PromoType.CharacterDiscount, pc.id);
	}

	public static Promotion GetPromotion(PlayerSkin skin)
	{
		return GetPromotion(Promotion.PromoType.SkinDiscount, skin.id);
	}

	static Promotion GetPromotion(Promotion.PromoType type, int targetId)
	{
		foreach (var promo in ApplicationController.Instance.GetBackendService().GetPromotions())
		{
			if (promo.type == type && promo.isValid && promo.targetId == targetId) return promo;
		}
		return null;
	}

	public static float GetPromoDiscount(PlayerCharacter pc, Promotion promo)
	{
		return promo != null ? (float)promo.value : 0f;
	}

	public static int GetPromoPrice(PlayerCharacter pc, Promotion promo)
	{
		return promo != null ? Mathf.FloorToInt(pc.price * promo.invValue) : pc.price;
	}

	/// <summary>
	/// Paid in gems; the store balance of 1 is what makes the character owned.
	/// </summary>
	public static void BuyCharacter(PlayerCharacter pc)
	{
		new NonStoreRequest("currency_gem", GetPromoPrice(pc, GetPromotion(pc)), delegate ()
		{
			Store.Give(pc.storeId, 1, true);
			UILock.Unlock("lock_char_" + pc.id.ToString("00"));
			UILock.SaveStatus();
			WelleFen.RecordCharacterUnlock(StageManager.latestStage, pc, null, "character_source_purchase");
		}).Buy();
	}

	public static void BuySkin(PlayerSkin skin)
	{
		Promotion promo = GetPromotion(skin);
		int price = promo != null ? Mathf.RoundToInt(skin.price * promo.invValue) : skin.price;
		new NonStoreRequest("currency_gem", price, delegate ()
		{
			Store.Give(skin.storeId, 1, true);
			WelleFen.RecordCharacterUnlock(StageManager.latestStage, null, skin, "character_source_purchase");
		}).Buy();
	}

	/// <summary>
	/// Opens the preview padlocks of the skins the player owns with their hero: the hero's own
	/// skin comes with it, others are bought or won by a mission. The store calls it as it gives
	/// a hero or a skin.
	/// </summary>
	public static void UnlockOwnedSkins()
	{
		foreach (var skin in GetAllSkin())
		{
			if (skin.boughtStatus && GetCharacter(skin.charId).boughtStatus)
				UILock.Unlock("lock_skin_" + skin.id.ToString("00"));
		}
		UILock.SaveStatus();
	}
	#endregion

	#region Level and experience
	public static int GetLevel(PlayerCharacter pc)
	{
		return pdm.GetCharLevel(pc.id);
	}

	public static int GetLevel()
	{
		return GetLevel(selectedCharacter);
	}

	public static int GetExp(PlayerCharacter pc)
	{
		SecureInt xp;
		return pdm.data.charXp.TryGetValue(pc.id, out xp) ? (int)xp : 0;
	}

	public static int GetExp()
	{
		return GetExp(selectedCharacter);
	}

	public static int GetReqExp(int level)
	{
		return (int)levelData[level]["exp"];
	}

	public static int GetReqExp(PlayerCharacter pc)
	{
		return GetReqExp(GetLevel(pc));
	}

	public static int GetReqExp()
	{
		return GetReqExp(selectedCharacter);
	}

	/// <summary>
	/// Gems given when the character's current level is completed.
	/// </summary>
	public static int GetBonusGem(PlayerCharacter pc)
	{
		return (int)levelData[GetLevel(pc)]["gem"];
	}

	public static float GetMultiplier(PlayerCharacter pc)
	{
		return (float)Convert.ToDouble(levelData[GetLevel(pc)]["multiplier"]);
	}

	/// <summary>
	/// Each completed level pays its gems; at the last level the experience stops at its
	/// requirement.
	/// </summary>
	public static void AddExp(int charId, int exp)
	{
		PlayerCharacter pc = GetCharacter(charId);
		int level = GetLevel(pc);
		int xp = GetExp(pc) + exp;
		while (level < levelData.Count - 1 && xp >= GetReqExp(level))
		{
			xp -= GetReqExp(level);
			Store.AddGem((int)levelData[level]["gem"]);
			level++;
			WelleFen.RecordCharacterLevelUp(StageManager.latestStage, pc, level + 1);
		}
		pdm.SaveCharLevel(charId, level, Mathf.Min(xp, GetReqExp(level)));
	}
	#endregion

	#region Stamina
	public static int GetMaxStamina(PlayerCharacter pc)
	{
		return pc.stamina;
	}

	/// <summary>
	/// Counts in the points regained since the last one was added; a character never seen is full.
	/// </summary>
	public static int GetStamina(PlayerCharacter pc)
	{
		int max = GetMaxStamina(pc);
		SecureInt saved;
		int stamina = pdm.data.charStamina.TryGetValue(pc.id, out saved) ? (int)saved : max;
		if (stamina < max)
		{
			double last = pdm.data.lastAdded[pc.id];
			int points = (int)((DateTimeUtil.CurrentUnix - last) / STAMINA_TIME);
			if (points > 0)
			{
				stamina = Mathf.Min(max, stamina + points);
				pdm.data.charStamina[pc.id] = stamina;
				pdm.data.lastAdded[pc.id] = last + points * STAMINA_TIME;
			}
		}
		return stamina;
	}

	public static bool HasStamina(PlayerCharacter pc, int amount = 1)
	{
		return GetStamina(pc) >= amount;
	}

	/// <summary>
	/// Seconds until the next point; 0 when full.
	/// </summary>
	public static float GetTimeLeft(PlayerCharacter pc)
	{
		if (GetStamina(pc) >= GetMaxStamina(pc)) return 0f;
		return STAMINA_TIME - (float)(DateTimeUtil.CurrentUnix - pdm.data.lastAdded[pc.id]);
	}

	/// <summary>
	/// Leaving full stamina starts the regain timer.
	/// </summary>
	public static void UseStamina(PlayerCharacter pc, int amount)
	{
		int stamina = GetStamina(pc);
		if (stamina >= GetMaxStamina(pc)) pdm.data.lastAdded[pc.id] = DateTimeUtil.CurrentUnix;
		stamina -= amount;
		pdm.data.charStamina[pc.id] = stamina;
		pdm.SavePlayerData();
		if (onStaminaUse != null) onStaminaUse(pc, stamina, amount);
	}

	static void Refill(PlayerCharacter pc)
	{
		pdm.data.charStamina[pc.id] = GetMaxStamina(pc);
		pdm.SavePlayerData();
	}

	/// <summary>
	/// Free during the tutorial.
	/// </summary>
	public static void SpeedUpByGem(PlayerCharacter pc, Action done, bool tutorial)
	{
		int price = tutorial ? 0 : SPEED_UP_PRICE;
		new NonStoreRequest("currency_gem", price, delegate ()
		{
			Refill(pc);
			done();
			Coroutiner.WaitAndDo(0.5f, delegate ()
			{
				WelleFen.RecordGemSpend("spend_type_refill", price, Store.gem);
			});
		}).Buy();
	}

	public static void SpeedUpByAds(PlayerCharacter pc, Action done)
	{
		Ads.ShowIncentivizedAds(null, done, delegate ()
		{
			Refill(pc);
			WelleFen.RecordVideoAds("ads_source_refill");
			done();
		});
	}
	#endregion
}
