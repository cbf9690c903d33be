using System.Collections.Generic;

/// <summary>
/// The player's saved data: PlayerData (records, character levels, upgrades, stamina, unlocks,
/// equipped relics) and the relic inventory with the relic codex, each a Storage file under the
/// persistent data folder. Changes are written at once while autoSave is on; callers that batch
/// turn it off and save once.
/// </summary>
public class PlayerDataManager
{
	const string DATA_FILE = "base_data.db";
	const string PLAYER_FILE = "PlayerData";
	const string RELIC_FILE = "RelicInventory";
	const string RELIC_STATUS_FILE = "RelicStatus";

	/// <summary>
	/// Empty: the data file is not encrypted.
	/// </summary>
	public static string hexKey = string.Empty;

	static PlayerDataManager _instance;
	public static PlayerDataManager Instance
	{
		get
		{
			if (_instance == null) _instance = new PlayerDataManager();
			return _instance;
		}
	}

	public bool autoSave = true;
	public PlayerDataSecured data { get; private set; }

	List<RelicInventorySlot> relics;
	/// <summary>
	/// Relic id to seen flag; a relic is unlocked once it has an entry.
	/// </summary>
	Dictionary<int, bool> relicStatus;

	/// <summary>
	/// Opens the data file (taken from streaming assets when the persistent copy is missing) and
	/// reads the saved data; a new player starts from the defaults.
	/// </summary>
	public void Load()
	{
		SQLite.Close();
		SQLite.OpenAtPersistent(DATA_FILE);

		PlayerData raw = Storage.Deserialize<PlayerData>(PLAYER_FILE);
		data = new PlayerDataSecured(raw != null ? raw : new PlayerData());
		relics = Storage.Deserialize<List<RelicInventorySlot>>(RELIC_FILE);
		if (relics == null) relics = new List<RelicInventorySlot>();
		relicStatus = Storage.Deserialize<Dictionary<int, bool>>(RELIC_STATUS_FILE);
		if (relicStatus == null) relicStatus = new Dictionary<int, bool>();
	}

	public void SavePlayerData()
	{
		Storage.Serialize(data.GetRawData(), PLAYER_FILE);
	}

	/// <summary>
	/// Also saves the player data, which holds the equipped relics.
	/// </summary>
	public void SaveRelicInventory()
	{
		Storage.Serialize(relics, RELIC_FILE);
		Storage.Serialize(relicStatus, RELIC_STATUS_FILE);
		SavePlayerData();
	}

	void PlayerDataChanged()
	{
		if (autoSave) SavePlayerData();
	}

	void RelicsChanged()
	{
		if (autoSave) SaveRelicInventory();
	}

	#region Records
	public RecordData totalRecord { get { return data.totalRecord; } }
	public RecordData lastRecord { get { return data.lastRecord; } }

	/// <summary>
	/// Adds the run to the totals, keeping the kill counts, and makes the most played character
	/// the favourite.
	/// </summary>
	public void SaveRecord(RecordData record)
	{
		int used;
		data.usageCounter.TryGetValue(record.charId, out used);
		data.usageCounter[record.charId] = used + 1;

		RecordData total = data.totalRecord + record;
		total.charId = record.charId;
		foreach (var pair in data.usageCounter)
		{
			if (pair.Value > data.usageCounter[total.charId]) total.charId = pair.Key;
		}

		data.lastRecord = record;
		data.totalRecord = total;
		PlayerDataChanged();
	}

	public void ResetRecord()
	{
		data.lastRecord = new RecordData();
		data.totalRecord = new RecordData();
		data.usageCounter.Clear();
		PlayerDataChanged();
	}
	#endregion

	public long blessingLastRoll
	{
		get { return data.blessingLastRoll; }
		set { data.blessingLastRoll = value; PlayerDataChanged(); }
	}

	#region Characters
	public void SaveUsedCharacter(int charId, int skinId)
	{
		data.selectedChar = charId;
		data.selectedSkin = skinId;
		PlayerDataChanged();
	}

	/// <summary>
	/// Levels count from 0.
	/// </summary>
	public int GetCharLevel(int charId)
	{
		SecureInt level;
		return data.charLevel.TryGetValue(charId, out level) ? (int)level : 0;
	}

	public void SaveCharLevel(int charId, int level)
	{
		data.charLevel[charId] = level;
		PlayerDataChanged();
	}

	public void SaveCharLevel(int charId, int level, int xp)
	{
		data.charXp[charId] = xp;
		SaveCharLevel(charId, level);
	}

	/// <summary>
	/// One level per upgrade index, all 0 at first.
	/// </summary>
	public SecureInt[] GetUpgradeData(int charId)
	{
		SecureInt[] levels;
		if (!data.upgradeData.TryGetValue(charId, out levels))
		{
			levels = new SecureInt[(int)PlayerCharacter.Upgrade.NumOfType];
			for (int i = 0; i < levels.Length; i++) levels[i] = 0;
			data.upgradeData[charId] = levels;
		}
		return levels;
	}

	public void SaveUpgradeLevel(int charId, int index, int level)
	{
		GetUpgradeData(charId)[index] = level;
		PlayerDataChanged();
	}
	#endregion

	#region Unlocks
	public bool IsStageUnlocked(int stageId)
	{
		return data.unlockedStage.ContainsKey(stageId);
	}

	public void UnlockStage(int stageId)
	{
		data.unlockedStage[stageId] = true;
		PlayerDataChanged();
	}

	/// <summary>
	/// A zombie skin unlocks for good once its zombie has been killed as often as the skin asks
	/// (and at least once).
	/// </summary>
	public bool IsZombieUnlocked(int skinId)
	{
		if (data.unlockedZombie.ContainsKey(skinId)) return true;

		ZombieSkin skin = ZombieManager.GetSkinBySkinId(skinId);
		int kills;
		totalRecord.killCount.TryGetValue(skin.zombieId, out kills);
		if (kills > 0 && kills >= skin.condition)
		{
			data.unlockedZombie[skinId] = true;
			PlayerDataChanged();
			return true;
		}
		return false;
	}
	#endregion

	#region Relic inventory
	public List<RelicInventorySlot> GetAllRelicSlot()
	{
		return relics;
	}

	public int GetRelicSlotCount()
	{
		return relics.Count;
	}

	/// <summary>
	/// The next free inventory id.
	/// </summary>
	public int GetRelicSlotId()
	{
		int id = 0;
		foreach (var slot in relics)
		{
			if (slot.inventoryId >= id) id = slot.inventoryId + 1;
		}
		return id;
	}

	public RelicInventorySlot GetRelicSlot(int inventoryId)
	{
		return relics.Find(s => s.inventoryId == inventoryId);
	}

	public void AddRelic(RelicInventorySlot slot)
	{
		relics.Add(slot);
		RelicsChanged();
	}

	public void SetRelic(RelicInventorySlot slot)
	{
		relics[relics.FindIndex(s => s.inventoryId == slot.inventoryId)] = slot;
		RelicsChanged();
	}

	public void RemoveRelic(int inventoryId)
	{
		relics.RemoveAll(s => s.inventoryId == inventoryId);
		RelicsChanged();
	}

	public bool IsRelicUnlocked(int relicId)
	{
		return relicStatus.ContainsKey(relicId);
	}

	public bool IsRelicSeen(int relicId)
	{
		bool seen;
		return relicStatus.TryGetValue(relicId, out seen) && seen;
	}

	public void SetSeenStatus(int relicId, bool seen)
	{
		relicStatus[relicId] = seen;
		RelicsChanged();
	}
	#endregion

	#region Equipped relics
	/// <summary>
	/// Two slots per character: the key of equippedRelic is charId * 2 + slot, the value the
	/// inventory id.
	/// </summary>
	public int GetEquippedRelic(int charId, int slot)
	{
		int inventoryId;
		return data.equippedRelic.TryGetValue(charId * 2 + slot, out inventoryId) ? inventoryId : -1;
	}

	/// <summary>
	/// An inventory id of -1 empties the slot.
	/// </summary>
	public void SetEquippedRelic(int charId, int inventoryId, int slot)
	{
		if (inventoryId < 0)
			data.equippedRelic.Remove(charId * 2 + slot);
		else
			data.equippedRelic[charId * 2 + slot] = inventoryId;
		PlayerDataChanged();
	}

	int GetEquipKey(int inventoryId)
	{
		foreach (var pair in data.equippedRelic)
		{
			if (pair.Value == inventoryId) return pair.Key;
		}
		return -1;
	}

	public bool IsEquipped(int inventoryId)
	{
		return GetEquipKey(inventoryId) >= 0;
	}

	public int GetEquipper(int inventoryId)
	{
		int key = GetEquipKey(inventoryId);
		return key < 0 ? -1 : key / 2;
	}

	public int GetEquipIndex(int inventoryId)
	{
		int key = GetEquipKey(inventoryId);
		return key < 0 ? -1 : key % 2;
	}
	#endregion
}
