/*
 * Serializable container for a player's progress: selections, per-id stats in int-keyed
 * dictionaries, unlock flags and stage scores. The constructor starts with zero for every
 * selection and counter and an empty dictionary for each map, so a new player has no entries until
 * the game adds them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class PlayerData
{
	/// <summary>
	/// Field initializers run before the constructor body, so both records already exist when
	/// PlayerData() starts.
	/// </summary>
	public RecordData lastRecord = new RecordData();
	public RecordData totalRecord = new RecordData();

	public int selectedChar;
	public int selectedSkin;

	public int lastOwnedChar;
	public int lastOwnedSkin;

	public Dictionary<int, int> equippedRelic;
	public Dictionary<int, int> usageCounter;
	public Dictionary<int, int> charLevel;
	public Dictionary<int, int> charXp;
	/// <summary>
	/// Unlike the other int maps, each key here stores an array of ints.
	/// </summary>
	public Dictionary<int, int[]> upgradeData;

	public Dictionary<int, int> charStamina;
	public Dictionary<int, double> lastAdded;

	public long blessingLastRoll;

	public Dictionary<int, bool> unlockedZombie;
	public Dictionary<int, bool> unlockedStage;
	public Dictionary<int, int> stageScore;
	
	public PlayerData()
	{
		selectedChar = 0;
		selectedSkin = 0;
		lastOwnedChar = 0;
		lastOwnedSkin = 0;
		equippedRelic = new Dictionary<int, int>();
		usageCounter = new Dictionary<int, int>();
		charLevel = new Dictionary<int, int>();
		charXp = new Dictionary<int, int>();
		upgradeData = new Dictionary<int, int[]>();
		charStamina = new Dictionary<int, int>();
		lastAdded = new Dictionary<int, double>();
		// Zero marks a blessing that has not been rolled yet.
		blessingLastRoll = 0;
		unlockedZombie = new Dictionary<int, bool>();
		unlockedStage = new Dictionary<int, bool>();
		stageScore = new Dictionary<int, int>();
	}
}
