/*
 * Collects a RecordData for the current run in a single scene component, reached through the
 * static Instance set in Awake. Gameplay code calls the static Record and Add methods, which
 * always update the record but publish mission events only while isRecording is true. A run goes
 * through ResetRecord, StartRecord, StopRecord, then SubmitRecord. Reset sets the start time and a
 * fresh record, and start subscribes to day-night and combo changes and begins the timed score.
 * Stop unsubscribes and fills in play time, and submit pays out rewards, saves the record and
 * feeds event quests.
 */
using UnityEngine;

public class RecordMonitor : MonoBehaviour
{
    public static RecordMonitor Instance { get; private set; }
    /// <summary>
    /// Returns a copy of the struct, so changing its fields does not touch the stored record,
    /// though its dictionaries, once created, are the same objects.
    /// </summary>
    public static RecordData record { get { return Instance._record; } }
    static int lastZombieCount;

    [HideInInspector]
    public bool isRecording { get; private set; }
    [HideInInspector]
    public bool isSubmitted{ get; private set; }
    /// <summary>
    /// The run score must be strictly greater than PlayerDataManager's totalRecord score, so tying
    /// it does not count as a high score.
    /// </summary>
    public static bool isHighScore { get { return Instance._record.score > PlayerDataManager.Instance.totalRecord.score; } }
    public static int score { get { return Instance._record.score; } }
    public static int coinCollected { get { return Instance._record.coinCollected; } }
    public static int gemCollected
    {
        get
        {
            SecureInt count = 0;
            Instance._record.collectedItems.TryGetValue("currency_gem", out count);
            return count;
        }
    }
    /// <summary>
    /// The three chest getters read RelicManager.chests[0], [1] and [2], so that array needs at
    /// least three entries.
    /// </summary>
    public static int normalCollected
    {
        get
        {
            SecureInt count = 0;
            Instance._record.collectedItems.TryGetValue(RelicManager.chests[0].storeId, out count);
            return count;
        }
    }
    public static int pandoraCollected
    {
        get
        {
            SecureInt count = 0;
            Instance._record.collectedItems.TryGetValue(RelicManager.chests[1].storeId, out count);
            return count;
        }
    }
    public static int titanCollected
    {
        get
        {
            SecureInt count = 0;
            Instance._record.collectedItems.TryGetValue(RelicManager.chests[2].storeId, out count);
            return count;
        }
    }
    public static int expGained { get { return Instance._record.expGained; } }

    /// <summary>
    /// While recording, scorePerInterval points are added every scoreInterval seconds, before the
    /// combo and forced multipliers apply.
    /// </summary>
    public float scoreInterval = 1;
    public int scorePerInterval = 5;
    public float forcedMultiplier = 1;
    float startTime;
    RecordData _record;

    void Awake()
    {
        // A second instance only logs an error and leaves Instance pointing at the first.
        if (Instance == null)
        {
            Instance = this;
        }
        else
            Debug.LogError("More than one instance of " + GetType());
    }

    static void RecordToDay(float transTime)
    {
        ++Instance._record.totalCycleChange;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("CycleChangeToDay", 1);
    }

    static void RecordToNight(float transTime)
    {
        ++Instance._record.totalCycleChange;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("CycleChangeToNight", 1);
    }

    static void RecordCombo(int combo)
    {
        Instance._record.highestCombo = Mathf.Max(combo, Instance._record.highestCombo);
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Combo", combo);
    }

    /// <summary>
    /// Called by name through InvokeRepeating in StartRecord; with the defaults of 5 points every 1
    /// second and no combo, a run gains 5 points per second.
    /// </summary>
    void AddScore()
    {
        AddScore(scorePerInterval);
    }

    public static void AddScore(int value)
    {
        int combo = ComboManager.Instance.combo;
        // The combo multiplier rises toward 200 as the combo grows and is floored at 1 on the next
        // line. Combo 0 gives 0, so the floor makes it 1; combo 10 gives 200 * 0.055 / 1.055,
        // about 10.4, rounded to 10; combo 100 gives about 71. A value of 5 at combo 10 with
        // forcedMultiplier 1 adds 50.
        int multiplier = Mathf.RoundToInt(200 * (combo * 0.0055f) / (1 + combo * 0.0055f));
        Instance._record.score += (int)(value * Mathf.Max(1, multiplier) * Instance.forcedMultiplier);
        // Score publishes the running total, unlike CoinPick below, which publishes only the
        // amount just added.
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Score", Instance._record.score);
    }

    public static void AddCoin(int value)
    {
        Instance._record.coinCollected += value;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("CoinPick", value);
    }

    public static void AddExp(int value)
    {
        Instance._record.expGained += value;
    }

    public static void AddItem(string storeID, int count)
    {
        Instance._record.AddItem(storeID, count);
    }

    /// <summary>
    /// Needs ResetRecord first for the start time and a fresh record; the first score tick comes
    /// one scoreInterval after this call.
    /// </summary>
    public void StartRecord()
    {
        DayTimeController.Instance.AddListener(RecordToNight, RecordToDay);
        ComboManager.Instance.AddListener(RecordCombo);

        InvokeRepeating("AddScore", scoreInterval, scoreInterval);
        isRecording = true;
    }

    public void StopRecord()
    {
        DayTimeController.Instance.RemoveListener(RecordToNight, RecordToDay);
        ComboManager.Instance.RemoveListener(RecordCombo);

        // Play time is measured in unscaled time since ResetRecord, so paused stretches are
        // counted.
        _record.playTime = Time.unscaledTime - startTime;
        // Set to 1 rather than counted, so each run adds one game when records are summed with +.
        _record.totalGamesPlayed = 1;
        // CancelInvoke stops every pending Invoke on this component, which ends the score ticks.
        CancelInvoke();
        isRecording = false;
    }

    public void ResetRecord(int charID)
    {
        startTime = Time.unscaledTime;
        // A new record starts with null dictionaries, which RecordData creates on first access.
        _record = new RecordData();
        _record.charId = charID;
        isSubmitted = false;

        // Keeps totalRecord's zombie kill count as it stood when the run was reset.
        lastZombieCount = PlayerDataManager.Instance.totalRecord.totalZombiesKilled;
    }

    /// <summary>
    /// Pays out coins, non-chest items and experience, then saves and adds the run to the event
    /// quests. The three chest store ids are left out of Store.Give. Calling it twice pays twice;
    /// isSubmitted only reports, it does not block.
    /// </summary>
    public void SubmitRecord()
    {
        Store.AddCoin(_record.coinCollected);
        foreach (var item in _record.collectedItems)
        {
            // Chest entries are left in collectedItems, where the chest getters and the
            // stage-finish analytics call still read them.
            if(!item.Key.Equals(RelicManager.chests[0].storeId) && !item.Key.Equals(RelicManager.chests[1].storeId) && !item.Key.Equals(RelicManager.chests[2].storeId))
                Store.Give(item.Key, item.Value, true);
        }
        CharacterManager.AddExp(_record.charId, _record.expGained);
        PlayerDataManager.Instance.SaveRecord(_record);
        isSubmitted = true;
        // The event item count returned here goes to the stage-finish analytics call, which is
        // skipped when no stage is set.
        int eventItem = SaveEventProgress();
        if (BasicGame.playedStage != null)
            WelleFen.RecordStageFinishPost(BasicGame.playedStage, eventItem, coinCollected, gemCollected, normalCollected, pandoraCollected);
    }

    /// <summary>
    /// Adds what the run collected of each running event quest's goal item to the quest's progress
    /// on the server; each tier it reaches gives its reward, and the quest card shows the progress.
    /// Returns how many event items the run collected.
    /// </summary>
    int SaveEventProgress()
    {
        int eventItems = 0;
        IBackendService backend = ApplicationController.Instance.GetBackendService();
        foreach (EventQuest quest in backend.GetEventQuests())
        {
            SecureInt collected = 0;
            // A quest is skipped when it is invalid, when its target item was not collected in
            // this run, or when the collected count is zero or less.
            if (!quest.isValid || !_record.collectedItems.TryGetValue(quest.targetId, out collected) || collected <= 0)
                continue;
            eventItems += collected;
            // Copies the loop variable so that each callback keeps its own quest.
            EventQuest q = quest;
            backend.SaveEventProgress(q.id, collected, (oldProgress, newProgress, reached) =>
            {
                // reached holds the tier indices crossed by this save. Each index selects from
                // rewards and amounts, and analytics gets the tier as a 1-based number, so index 0
                // is reported as 1.
                foreach (int tier in reached)
                {
                    Store.Give(q.rewards[tier], q.amounts[tier]);
                    WelleFen.RecordEventRewardGain(q, tier + 1);
                }
                // The quest card animates over one second, and only when progress went up.
                if (newProgress > oldProgress)
                    UIController.Instance.ShowQuestCard(q).GetComponent<QuestCard>().AnimateProgress(oldProgress, newProgress, 1f);
            });
        }
        // Counts are added per quest, so two quests with the same target item count that item
        // twice.
        return eventItems;
    }

    #region MonitorAtNPC
     public static void RecordKill(Zombie zombie)
    {
        // Boss kills publish KillBoss as well as the general Kill event; other types go straight
        // to the shared counting below.
        CharacterType type = zombie.characterType;
        switch (type)
        {
            case CharacterType.Boss:
                if (Instance.isRecording)
                    MissionManager.Instance.Publish("KillBoss", 1);
                break;
        }
        ++Instance._record.totalZombiesKilled;
        // The per-type tally is keyed by the zombie's data id.
        Instance._record.AddKill(zombie.data.id, 1);
        if (Instance.isRecording)
        {
            MissionManager.Instance.Publish("Kill", 1);
            // The event name is built from the skin id: skin 3 publishes KillSkin3.
            MissionManager.Instance.Publish("KillSkin" + zombie.skin.id, 1);
        }
    }
    public static void RecordSpawn(CharacterType target)
    {
        ++Instance._record.totalZombiesSpawned;
    }
    public static void RecordJump()
    {
        ++Instance._record.totalJump;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Jump", 1);
    }
    public static void RecordBounce(int bouncedZombies)
    {
        ++Instance._record.totalBounce;
        // One bounce can hit several zombies, so totalBounce grows by 1 and totalZombieBounced
        // grows by the count.
        Instance._record.totalZombieBounced += bouncedZombies;
        if (Instance.isRecording)
        {
            MissionManager.Instance.Publish("Bounce", 1);
            MissionManager.Instance.Publish("ZombieBounced", bouncedZombies);
        }
    }
    public static void RecordBounceCombo(int bounceCombo)
    {
        Instance._record.highestZombieBouncedCombo = Mathf.Max(bounceCombo, Instance._record.highestZombieBouncedCombo);
        if (Instance.isRecording)
            MissionManager.Instance.Publish("ZombieBouncedCombo", bounceCombo);
    }
    public static void RecordIdleTime(float idleTime)
    {
        Instance._record.longestIdleTime = Mathf.Max(idleTime, Instance._record.longestIdleTime);
        Instance._record.totalIdleTime += idleTime;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("IdleTime", idleTime);
    }
    public static void RecordGroundTravel(float distance)
    {
        Instance._record.totalDistanceTravelledOnGround += distance;
        // Ground and air travel both also add to the overall distance, and each publishes Travel
        // as well as its own event.
        Instance._record.totalDistanceTravelled += distance;
        if (Instance.isRecording)
        {
            MissionManager.Instance.Publish("TravelGround", distance);
            MissionManager.Instance.Publish("Travel", distance);
        }
    }
    public static void RecordAirTravel(float distance)
    {
        Instance._record.totalDistanceTravelledOnAir += distance;
        Instance._record.totalDistanceTravelled += distance;
        if (Instance.isRecording)
        {
            MissionManager.Instance.Publish("TravelAir", distance);
            MissionManager.Instance.Publish("Travel", distance);
        }
    }
    public static void RecordDamageDealt(float damage)
    {
        Instance._record.highestDamageDealt = Mathf.Max(damage, Instance._record.highestDamageDealt);
        Instance._record.totalDamageDealt += damage;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Damage", damage);
    }
    public static void RecordCritical()
    {
        ++Instance._record.totalCritical;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Critical", 1);
    }
    public static void RecordBlock()
    {
        ++Instance._record.totalBlock;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Block", 1);
    }
    public static void RecordDodge()
    {
        ++Instance._record.totalDodge;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Dodge", 1);
    }
    public static void RecordUnharmedTime(float unharmedTime)
    {
        // Unlike the other bests, this publishes only when a new longest time is set, and the
        // value sent is that new best.
        if (unharmedTime > Instance._record.longestTimeUnharmed)
        {
            Instance._record.longestTimeUnharmed = unharmedTime;
            if (Instance.isRecording)
                MissionManager.Instance.Publish("UnharmedTime", unharmedTime);
        }
    }
    public static void RecordDamageTaken(float damage)
    {
        Instance._record.highestDamageTaken = Mathf.Max(damage, Instance._record.highestDamageTaken);
        Instance._record.totalDamageTaken += damage;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("DamageTaken", damage);
    }
    public static void RecordDamageHealed(float damage)
    {
        Instance._record.totalDamageHealed += damage;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("DamageHealed", damage);
    }
    public static void RecordSkill(int targetCount)
    {
        ++Instance._record.totalSkillUsed;
        Instance._record.highestZombiesHitPerSkill = Mathf.Max(targetCount, Instance._record.highestZombiesHitPerSkill);
        if (Instance.isRecording)
        {
            MissionManager.Instance.Publish("SkillUse", 1);
            MissionManager.Instance.Publish("SkillHit", targetCount);
        }
    }
    public static void RecordFever()
    {
        // Both fever fields go up by one per call, so within a run highestFever equals totalFever;
        // they differ only after records are merged, where one is maxed and the other summed.
        ++Instance._record.highestFever;
        ++Instance._record.totalFever;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Fever", 1);
    }
    public static void RecordBlessing(BlessingType blessingType)
    {
        // Only the three listed blessings have their own counter and event; any blessing, listed
        // or not, adds to totalBlessingsUsed and publishes Blessing.
        switch (blessingType)
        {
            case BlessingType.blessing_zeus:
                ++Instance._record.totalZeusBlessingUsed;
                if (Instance.isRecording)
                    MissionManager.Instance.Publish("BlessingZeus", 1);
                break;
            case BlessingType.blessing_poseidon:
                ++Instance._record.totalPoseidonBlessingUsed;
                if (Instance.isRecording)
                    MissionManager.Instance.Publish("BlessingPoseidon", 1);
                break;
            case BlessingType.blessing_hades:
                ++Instance._record.totalHadesBlessingUsed;
                if (Instance.isRecording)
                    MissionManager.Instance.Publish("BlessingHades", 1);
                break;
        }

        ++Instance._record.totalBlessingsUsed;

        if (Instance.isRecording)
            MissionManager.Instance.Publish("Blessing", 1);
    }
    public static void RecordBlessingKillCount(int killCount)
    {
        // Keeps the best kill count for a single blessing, and every call publishes its count,
        // whether or not it is a new best.
        Instance._record.highestZombiesKilledPerBlessing = Mathf.Max(killCount, Instance._record.highestZombiesKilledPerBlessing);
        if (Instance.isRecording)
            MissionManager.Instance.Publish("BlessingKill", killCount);
    }
    public static void RecordRevive()
    {
        ++Instance._record.totalRevive;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Revive", 1);
    }
    public static void RecordDeath(CharacterType killer)
    {
        ++Instance._record.totalDeath;
        if (Instance.isRecording)
            MissionManager.Instance.Publish("Death", 1);
    }
    #endregion
}
