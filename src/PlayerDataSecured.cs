/*
 * Holds a player's save state with character levels, XP, upgrade levels, stamina and stage scores
 * kept as SecureInt values, and converts to and from the plain int-based PlayerData. The
 * PlayerData constructor rebuilds each of those five maps entry by entry through implicit
 * int-to-SecureInt conversion. GetRawData runs the reverse conversion into a new PlayerData.
 * Scalar fields and the other dictionaries are passed across by reference, so both objects end up
 * sharing those maps.
 */
using System.Collections.Generic;

public class PlayerDataSecured
{
	public RecordData lastRecord;
	public RecordData totalRecord;
	public int selectedChar;
	public int selectedSkin;
	public int lastOwnedChar;
	public int lastOwnedSkin;
	public Dictionary<int, int> equippedRelic;
	public Dictionary<int, int> usageCounter;
	public Dictionary<int, SecureInt> charLevel;
	public Dictionary<int, SecureInt> charXp;
	public Dictionary<int, SecureInt[]> upgradeData;
	public Dictionary<int, SecureInt> charStamina;
	public Dictionary<int, double> lastAdded;
	public long blessingLastRoll;
	public Dictionary<int, bool> unlockedZombie;
	public Dictionary<int, bool> unlockedStage;
	public Dictionary<int, SecureInt> stageScore;

	/// <summary>
	/// Starts a save with zeroed selections and empty maps, so entries can be added without null
	/// checks.
	/// </summary>
	public PlayerDataSecured()
	{
		lastRecord = default(RecordData);
		totalRecord = default(RecordData);
		selectedChar = 0;
		selectedSkin = 0;
		lastOwnedChar = 0;
		lastOwnedSkin = 0;
		equippedRelic = new Dictionary<int, int>();
		usageCounter = new Dictionary<int, int>();
		charLevel = new Dictionary<int, SecureInt>();
		charXp = new Dictionary<int, SecureInt>();
		upgradeData = new Dictionary<int, SecureInt[]>();
		charStamina = new Dictionary<int, SecureInt>();
		lastAdded = new Dictionary<int, double>();
		blessingLastRoll = 0L;
		unlockedZombie = new Dictionary<int, bool>();
		unlockedStage = new Dictionary<int, bool>();
		stageScore = new Dictionary<int, SecureInt>();
	}

	/// <summary>
	/// Expects data and each of its dictionaries and arrays to be non-null, since a null one makes
	/// its foreach or Length read throw. Source keys come from dictionaries and so are unique,
	/// which means the Add calls cannot hit a duplicate key.
	/// </summary>
	public PlayerDataSecured(PlayerData data)
	{
		lastRecord = data.lastRecord;
		totalRecord = data.totalRecord;
		selectedChar = data.selectedChar;
		selectedSkin = data.selectedSkin;
		lastOwnedChar = data.lastOwnedChar;
		lastOwnedSkin = data.lastOwnedSkin;
		// These dictionaries are assigned rather than rebuilt, so a change made through this
		// object also shows in data, and the reverse.
		equippedRelic = data.equippedRelic;
		usageCounter = data.usageCounter;
		charLevel = new Dictionary<int, SecureInt>();
		foreach (KeyValuePair<int, int> pair in data.charLevel)
		{
			charLevel.Add(pair.Key, pair.Value);
		}
		charXp = new Dictionary<int, SecureInt>();
		foreach (KeyValuePair<int, int> pair in data.charXp)
		{
			charXp.Add(pair.Key, pair.Value);
		}
		upgradeData = new Dictionary<int, SecureInt[]>();
		// Each int array is rebuilt at the same length. For example, entry 3 -> [1, 2] becomes 3
		// -> two SecureInt values converted from 1 and 2, and an empty array stays empty.
		foreach (KeyValuePair<int, int[]> pair in data.upgradeData)
		{
			SecureInt[] secured = new SecureInt[pair.Value.Length];
			for (int i = 0; i < pair.Value.Length; i++)
			{
				secured[i] = pair.Value[i];
			}
			upgradeData.Add(pair.Key, secured);
		}
		charStamina = new Dictionary<int, SecureInt>();
		foreach (KeyValuePair<int, int> pair in data.charStamina)
		{
			charStamina.Add(pair.Key, pair.Value);
		}
		lastAdded = data.lastAdded;
		blessingLastRoll = data.blessingLastRoll;
		unlockedZombie = data.unlockedZombie;
		unlockedStage = data.unlockedStage;
		stageScore = new Dictionary<int, SecureInt>();
		foreach (KeyValuePair<int, int> pair in data.stageScore)
		{
			stageScore.Add(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// Builds a fresh PlayerData whose five converted maps are new dictionaries of plain ints, so
	/// edits to them do not reach this object.
	/// </summary>
	public PlayerData GetRawData()
	{
		PlayerData playerData = new PlayerData();
		playerData.lastRecord = lastRecord;
		playerData.totalRecord = totalRecord;
		playerData.selectedChar = selectedChar;
		playerData.selectedSkin = selectedSkin;
		playerData.lastOwnedChar = lastOwnedChar;
		playerData.lastOwnedSkin = lastOwnedSkin;
		playerData.equippedRelic = equippedRelic;
		playerData.usageCounter = usageCounter;
		playerData.charLevel = new Dictionary<int, int>();
		foreach (KeyValuePair<int, SecureInt> pair in charLevel)
		{
			playerData.charLevel.Add(pair.Key, pair.Value);
		}
		playerData.charXp = new Dictionary<int, int>();
		foreach (KeyValuePair<int, SecureInt> pair in charXp)
		{
			playerData.charXp.Add(pair.Key, pair.Value);
		}
		playerData.upgradeData = new Dictionary<int, int[]>();
		// Converts element by element into new int arrays of equal length, the reverse of the
		// constructor's array loop.
		foreach (KeyValuePair<int, SecureInt[]> pair in upgradeData)
		{
			int[] levels = new int[pair.Value.Length];
			for (int i = 0; i < pair.Value.Length; i++)
			{
				levels[i] = pair.Value[i];
			}
			playerData.upgradeData.Add(pair.Key, levels);
		}
		playerData.charStamina = new Dictionary<int, int>();
		foreach (KeyValuePair<int, SecureInt> pair in charStamina)
		{
			playerData.charStamina.Add(pair.Key, pair.Value);
		}
		// lastAdded, unlockedZombie and unlockedStage, like equippedRelic and usageCounter above,
		// are the same instances held here rather than copies.
		playerData.lastAdded = lastAdded;
		playerData.blessingLastRoll = blessingLastRoll;
		playerData.unlockedZombie = unlockedZombie;
		playerData.unlockedStage = unlockedStage;
		playerData.stageScore = new Dictionary<int, int>();
		foreach (KeyValuePair<int, SecureInt> pair in stageScore)
		{
			playerData.stageScore.Add(pair.Key, pair.Value);
		}
		return playerData;
	}
}
