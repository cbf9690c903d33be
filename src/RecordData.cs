/*
 * Holds one run's statistics as counters, running totals and per-run bests, plus two dictionaries
 * of per-item and per-zombie counts. AddItem and AddKill update those dictionaries, which are
 * created on first use. The + operator merges two records into a new one: totals are summed, bests
 * take the larger value, and both dictionaries are combined key by key.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct RecordData
{
    public int charId;

    //Gameplay
    public float playTime;
    public int totalGamesPlayed;
    /// <summary>
    /// The score, coin and exp fields are SecureInt, and the code relies on implicit conversions to
    /// and from int when it adds or compares them.
    /// </summary>
    public SecureInt score;
    public SecureInt coinCollected;
    public SecureInt coinSpent;
    public SecureInt expGained;

    public int totalCycleChange;

    //Collectables
    [SerializeField] private Dictionary<string, SecureInt> _collectedItems;
    /// <summary>
    /// Because RecordData is a struct, the lazy getter creates the dictionary only in the instance
    /// it runs on. Copies taken before the first access each make their own dictionary, while
    /// copies taken after it share the same dictionary object.
    /// </summary>
    public Dictionary<string, SecureInt> collectedItems
    {
        get
        {
            if (this._collectedItems == null)
            {
                this._collectedItems = new Dictionary<string, SecureInt>();
            }
            return this._collectedItems;
        }
    }

    //Zombie Dispatch
    public int totalZombiesKilled;
    [SerializeField] private Dictionary<int, int> _killCount;
    /// <summary>
    /// Maps a zombie data id to its kill count; it is created lazily like collectedItems and is
    /// shared between copies in the same way.
    /// </summary>
    public Dictionary<int, int> killCount
    {
        get
        {
            if (this._killCount == null)
            {
                this._killCount = new Dictionary<int, int>();
            }
            return this._killCount;
        }
    }
    public int totalZombiesSpawned;

    //Move & Travel
    public int totalJump;
    public int totalBounce;
    public int totalZombieBounced;
    public int highestZombieBouncedCombo;

    public float longestIdleTime;
    public float totalIdleTime;

    public float totalDistanceTravelledOnGround;
    public float totalDistanceTravelledOnAir;
    public float totalDistanceTravelled; //duplicate ground and air total travelled

    //Combo
    public int highestCombo;

    //Attack
    public float highestDamageDealt;
    public float totalDamageDealt;
    public int totalCritical;
    public int totalBlock;
    public int totalDodge;
    public float longestTimeUnharmed;

    //Defend
    public float highestDamageTaken;
    public float totalDamageTaken;
    public float totalDamageHealed;

    //Skills
    public int totalSkillUsed;
    public int highestZombiesHitPerSkill;
    public int highestFever;
    public int totalFever;

    //Blessings
    public int totalZeusBlessingUsed;
    public int totalPoseidonBlessingUsed;
    public int highestZombiesKilledPerBlessing;
    public int totalHadesBlessingUsed;
    public int totalBlessingsUsed;

    //Death & Revive
    public int totalRevive;
    public int totalDeath;

    public void AddItem(string storeID, int count)
    {
        SecureInt originalCount = 0;
        // When storeID is missing, TryGetValue overwrites the initial value with the type's
        // default, so the new entry holds that default plus count; an existing entry is replaced
        // by its sum.
        this.collectedItems.TryGetValue(storeID, out originalCount);
        this.collectedItems[storeID] = originalCount + count;
    }

    /// <summary>
    /// Adds count to the entry for id, inserting the entry when it is absent: AddKill(7, 2) called
    /// twice leaves killCount[7] at 4.
    /// </summary>
    public void AddKill(int id, int count)
    {
        if (killCount.ContainsKey(id))
            killCount[id] += count;
        else
            killCount.Add(id, count);
    }

    /// <summary>
    /// Combines two records field by field into a fresh one, so the callers' records are only read,
    /// and swapping a and b gives the same result.
    /// </summary>
    public static RecordData operator +(RecordData a, RecordData b)
    {
        // charId is not carried into the result, so r keeps charId 0.
        RecordData r = new RecordData();

        r.playTime = a.playTime + b.playTime;
        r.totalGamesPlayed = a.totalGamesPlayed + b.totalGamesPlayed;
        // Score keeps the better run rather than a sum: 120 and 300 give 300.
        r.score = Mathf.Max(a.score, b.score);
        r.coinCollected = a.coinCollected + b.coinCollected;
        r.coinSpent = a.coinSpent + b.coinSpent;
        r.expGained = a.expGained + b.expGained;
        r.totalCycleChange = a.totalCycleChange + b.totalCycleChange;
        // Items from both records go through AddItem, so a key present in both is summed: 3 gems
        // in a and 2 in b give 5.
        foreach (KeyValuePair<string, SecureInt> pair in a.collectedItems)
            r.AddItem(pair.Key, pair.Value);
        foreach (KeyValuePair<string, SecureInt> pair in b.collectedItems)
            r.AddItem(pair.Key, pair.Value);

        r.totalZombiesKilled = a.totalZombiesKilled + b.totalZombiesKilled;
        // Kill counts from a and b are folded into r's own dictionary; a's, shared with the
        // caller's copy, stays as it was.
        foreach (KeyValuePair<int, int> pair in a.killCount)
            r.AddKill(pair.Key, pair.Value);
        foreach (KeyValuePair<int, int> pair in b.killCount)
            r.AddKill(pair.Key, pair.Value);
        r.totalZombiesSpawned = a.totalZombiesSpawned + b.totalZombiesSpawned;

        r.totalJump = a.totalJump + b.totalJump;
        r.totalBounce = a.totalBounce + b.totalBounce;
        r.totalZombieBounced = a.totalZombieBounced + b.totalZombieBounced;
        r.highestZombieBouncedCombo = Mathf.Max(a.highestZombieBouncedCombo, b.highestZombieBouncedCombo);

        r.longestIdleTime = Mathf.Max(a.longestIdleTime, b.longestIdleTime);
        r.totalIdleTime = a.totalIdleTime + b.totalIdleTime;

        r.totalDistanceTravelledOnGround = a.totalDistanceTravelledOnGround + b.totalDistanceTravelledOnGround;
        r.totalDistanceTravelledOnAir = a.totalDistanceTravelledOnAir + b.totalDistanceTravelledOnAir;
        // The overall distance is summed from each operand's own field, not rebuilt from the
        // ground and air totals.
        r.totalDistanceTravelled = a.totalDistanceTravelled + b.totalDistanceTravelled;

        r.highestCombo = Mathf.Max(a.highestCombo, b.highestCombo);

        r.highestDamageDealt = Mathf.Max(a.highestDamageDealt, b.highestDamageDealt);
        r.totalDamageDealt = a.totalDamageDealt + b.totalDamageDealt;
        r.totalCritical = a.totalCritical + b.totalCritical;
        r.totalBlock = a.totalBlock + b.totalBlock;
        r.totalDodge = a.totalDodge + b.totalDodge;
        r.longestTimeUnharmed = Mathf.Max(a.longestTimeUnharmed, b.longestTimeUnharmed);

        r.highestDamageTaken = Mathf.Max(a.highestDamageTaken, b.highestDamageTaken);
        r.totalDamageTaken = a.totalDamageTaken + b.totalDamageTaken;
        r.totalDamageHealed = a.totalDamageHealed + b.totalDamageHealed;

        r.totalSkillUsed = a.totalSkillUsed + b.totalSkillUsed;
        r.highestZombiesHitPerSkill = Mathf.Max(a.highestZombiesHitPerSkill, b.highestZombiesHitPerSkill);
        r.highestFever = Mathf.Max(a.highestFever, b.highestFever);
        r.totalFever = a.totalFever + b.totalFever;

        r.totalZeusBlessingUsed = a.totalZeusBlessingUsed + b.totalZeusBlessingUsed;
        r.totalPoseidonBlessingUsed = a.totalPoseidonBlessingUsed + b.totalPoseidonBlessingUsed;
        r.highestZombiesKilledPerBlessing = Mathf.Max(a.highestZombiesKilledPerBlessing, b.highestZombiesKilledPerBlessing);
        r.totalHadesBlessingUsed = a.totalHadesBlessingUsed + b.totalHadesBlessingUsed;
        r.totalBlessingsUsed = a.totalBlessingsUsed + b.totalBlessingsUsed;

        r.totalRevive = a.totalRevive + b.totalRevive;
        r.totalDeath = a.totalDeath + b.totalDeath;

        return r;
    }
}
