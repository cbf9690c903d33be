/*
 * Per-character view of an UpgradeBundle: every query reads the character's saved level for an
 * upgrade slot from PlayerDataManager and passes it, with the slot index, to the bundle.
 * BuyUpgrade starts a coroutine that charges coins through a NonStoreRequest; that request's
 * callback saves the raised level and publishes a mission event, and on success the coroutine
 * records the training and calls the caller's action. The isReady flag keeps a second purchase
 * from starting while one is in progress.
 */
using UnityEngine;
using System.Collections;

public class Upgrade
{
    private PlayerCharacter pc;

    public Upgrade(PlayerCharacter pc, UpgradeBundle bundle)
    {
        this.pc = pc;
        this.bundle = bundle;
        isReady = true;
    }

    static PlayerDataManager pdm { get { return PlayerDataManager.Instance; } }

    public UpgradeBundle bundle { get; private set; }

    /// <summary>
    /// The saved per-slot entry for this character is cast to an int level.
    /// </summary>
    public int GetUpgradeLevel(int uIndex) { return (int)pdm.GetUpgradeData(pc.id)[uIndex]; }

    public string GetUpgradeName(int uIndex) { return Localization.Get(bundle.upgrades[uIndex].upgradeName); }

    public string GetUpgradeIcon(int uIndex) { return bundle.upgrades[uIndex].icon; }

    public float GetUpgrade(int uIndex) { return bundle.GetUpgrade(uIndex, GetUpgradeLevel(uIndex)); }

    public int GetUpgradeCost(int uIndex) { return bundle.GetUpgradeCost(uIndex, GetUpgradeLevel(uIndex)); }

    /// <summary>
    /// Sums the costs of levels 0 through level inclusive, e.g. level 2 adds
    /// cost(0)+cost(1)+cost(2); levels past the list add -1 each, from UpgradeData.GetCost.
    /// </summary>
    public int GetAccumulatedCost(int uIndex, int level)
    {
        int total = 0;
        for (int i = 0; i <= level; i++)
        {
            total += bundle.GetUpgradeCost(uIndex, i);
        }
        return total;
    }

    public int GetUpgradeCount(int uIndex) { return bundle.GetUpgradeCount(uIndex); }

    public int GetBonusTier(int uIndex) { return bundle.GetBonusTier(uIndex, GetUpgradeLevel(uIndex)); }

    public string GetDescription(int uIndex) { return Localization.Get(bundle.upgrades[uIndex].description); }

    public string GetCurrent(int uIndex)
    {
        int level = GetUpgradeLevel(uIndex);
        return bundle.GetUpgradeString(uIndex, level);
    }

    /// <summary>
    /// Returns an empty string at max level, where no next value exists.
    /// </summary>
    public string GetNext(int uIndex)
    {
        if (IsMaxLevel(uIndex))
        {
            return string.Empty;
        }
        int level = GetUpgradeLevel(uIndex) + 1;
        return bundle.GetUpgradeString(uIndex, level);
    }

    public string GetBonusDescription(int uIndex) { return bundle.GetBonusDescription(uIndex, GetBonusTier(uIndex)); }

    /// <summary>
    /// Progress toward the next bonus tier, matching five levels per tier in
    /// UpgradeData.GetBonusTier: level 7 gives 2/5 = 0.4, and level 10 gives 0.
    /// </summary>
    public float GetNextBonus(int uIndex)
    {
        int level = GetUpgradeLevel(uIndex);
        float max = 5;
        return (level % max) / max;
    }

    public void ApplyBonus(int uIndex, DefaultBehavior behavior) { bundle.ApplyBonus(uIndex, GetUpgradeLevel(uIndex), behavior); }

    public bool IsMaxLevel(int uIndex) { return bundle.IsMaxLevel(uIndex, GetUpgradeLevel(uIndex)); }



    /// <summary>
    /// isReady is cleared before the first yield, and the cost is read one frame later at the level
    /// current then.
    /// </summary>
    IEnumerator BuyUpgradeCo(int uIndex, System.Action action)
    {
        isReady = false;
        yield return null;

        int cost = GetUpgradeCost(uIndex);


        // The level save and mission event happen inside the request's callback, so they depend on
        // the request invoking it.
        NonStoreRequest request = new NonStoreRequest("currency_coin", cost, delegate
        {
            int level = GetUpgradeLevel(uIndex);
            pdm.SaveUpgradeLevel(pc.id, uIndex, level + 1);
            MissionManager.Instance.Publish("Upgrade" + pc.name, 1f);
        },
        null);
        request.Buy();
        while (!request.isDone)
            yield return null;

        if (request.result)
        {
            // Slot indexes 0 to 3 map to a train type; any other index leaves it null.
            string trainType = null;
            switch (uIndex)
            {
                case 0:
                    trainType = "character_train_health";
                    break;
                case 1:
                    trainType = "character_train_damage";
                    break;
                case 2:
                    trainType = "character_train_special";
                    break;
                case 3:
                    trainType = "character_train_skill";
                    break;
            }
            // The level is read again here, so after a successful purchase it is the new level.
            WelleFen.RecordCharacterTrain(pc, trainType, GetUpgradeLevel(uIndex), cost);
            action();
        }
        // Reset on every finished request, success or failure, so the next BuyUpgrade can run.
        isReady = true;
    }
    private bool isReady;

    /// <summary>
    /// Calls during a running purchase or at max level are ignored without notice, and action is
    /// not called.
    /// </summary>
    public void BuyUpgrade(int uIndex, System.Action action)
    {
        if (isReady && !IsMaxLevel(uIndex))
        {
            Coroutiner.StartCoroutineDelegate(BuyUpgradeCo(uIndex, action));
        }
    }
}
