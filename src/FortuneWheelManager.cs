/*
 * Static logic for the fortune wheel. It loads wheel results either from the local fortune_reward
 * table or from backend wheel data. The backend data is used only when a valid special-wheel
 * promotion is active. Rolls pick a result by cumulative weight and log the spin. ConfirmReward
 * then gives the reward for the returned id. The paid roll charges gems first; the free roll
 * consumes the daily free spin, except on the very first roll.
 */
using System;
using System.Collections.Generic;
using Soomla;

public static class FortuneWheelManager
{
    private static List<FortuneWheelResult> _cachedResults;
    private static List<FortuneWheelResult> _specialResults;

    /// <summary>
    /// The special wheel needs both tutorials done, a non-empty special list and at least one valid
    /// special-wheel promotion; if any of these fails, the regular wheel is used.
    /// </summary>
    public static bool useSpecialWheel
    {
        get
        {
            if (!ApplicationController.Instance.moduleToWait.IsDone || !ApplicationController.Instance.chestTutorial.IsDone)
                return false;
            if ((specialResults == null || specialResults.Count <= 0))
                return false;
            var bs = ApplicationController.Instance.GetBackendService();
            var promoList = bs.GetPromotions();
            for (var i = 0; i < promoList.Count; i++)
            {
                var promo = promoList[i];
                if (promo.type == Promotion.PromoType.SpecialWheel && promo.isValid)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Loaded from SQLite on first access and then kept for the rest of the session.
    /// </summary>
    public static List<FortuneWheelResult> cachedResults
    {
        get
        {
            if (_cachedResults == null)
            {
                var results = SQLite.ExecuteQuery("SELECT * FROM fortune_reward");
                _cachedResults = new List<FortuneWheelResult>();
                for (var i = 0; i < results.Count; i++)
                {
                    _cachedResults.Add(new FortuneWheelResult(results[i]));
                }
            }
            return _cachedResults;
        }
    }

    /// <summary>
    /// Stays null while the backend returns null or an empty list, so each access retries until
    /// data arrives.
    /// </summary>
    public static List<FortuneWheelResult> specialResults
    {
        get
        {
            if (_specialResults == null)
            {
                var bs = ApplicationController.Instance.GetBackendService();
                var res = bs.GetWheelData();
                if (res != null)
                {
                    if (res.Count > 0)
                    {
                        _specialResults = new List<FortuneWheelResult>();

                        var list = bs.GetWheelData();
                        for (var i = 0; i < list.Count; i++)
                        {
                            _specialResults.Add(new FortuneWheelResult(list[i]));
                        }

                        // Sorted by ascending id. ConfirmReward indexes this list by id, which
                        // matches only when the ids run 0, 1, 2 and so on.
                        _specialResults.Sort(CompareById);
                    }
                }
            }
            return _specialResults;
        }
    }

    /// <summary>
    /// Maps regular-wheel ids to rewards. Ids 0 to 2 give one blessing each, id 3 gives all three
    /// blessings, ids 4 to 6 give coins and ids 7 to 9 give gems. Other ids are skipped, and a
    /// repeated id throws on Add.
    /// </summary>
    public static Dictionary<int, Reward> GetRewards()
    {
        var rewards = new Dictionary<int, Reward>();
        for (var i = 0; i < cachedResults.Count; i++)
        {
            var data = cachedResults[i];
            switch (data.id)
            {
                case 0:
                    rewards.Add(data.id, (Reward)new VirtualItemReward(data.rewardId, data.name, BlessingType.blessing_zeus.ToString(), data.count,
                        Schedule.AnyTimeUnLimited()));
                    break;
                case 1:
                    rewards.Add(data.id, (Reward)new VirtualItemReward(data.rewardId, data.name, BlessingType.blessing_hades.ToString(), data.count,
                        Schedule.AnyTimeUnLimited()));
                    break;
                case 2:
                    rewards.Add(data.id, (Reward)new VirtualItemReward(data.rewardId, data.name, BlessingType.blessing_poseidon.ToString(), data.count,
                        Schedule.AnyTimeUnLimited()));
                    break;
                case 3:
                    rewards.Add(data.id, (Reward)new RewardGroup(data.rewardId, data.name,
                        new[] { BlessingType.blessing_zeus.ToString(), BlessingType.blessing_hades.ToString(), BlessingType.blessing_poseidon.ToString() },
                        new int[] { data.count, data.count, data.count },
                        Schedule.AnyTimeUnLimited()));
                    break;
                case 4:
                case 5:
                case 6:
                    rewards.Add(data.id, (Reward)new VirtualItemReward(data.rewardId, data.name, "currency_coin", data.count, Schedule.AnyTimeUnLimited()));
                    break;
                case 7:
                case 8:
                case 9:
                    rewards.Add(data.id, (Reward)new VirtualItemReward(data.rewardId, data.name, "currency_gem", data.count, Schedule.AnyTimeUnLimited()));
                    break;
            }
        }
        return rewards;
    }

    private static int Roll(bool isFree)
    {
        var rollCount = SecurePrefs.GetInt("daily_spin_count", 0);
        // The stored count restarts at 1 on the first spin of a new day and goes up by one on each
        // later spin that day.
        if (DateTimeUtil.IsUniqueToday("latest_spin_timestamp"))
        {
            rollCount = 1;
        }
        else
        {
            rollCount += 1;
        }
        SecurePrefs.SetInt("daily_spin_count", rollCount);

        // rand falls in [0, 100). Weights are summed as they are read, and the first result whose
        // running total exceeds rand wins. With weights 50, 30 and 20 and a rand of 65, the first
        // result is passed (65 >= 50) and the second is chosen (65 < 80).
        var rand = UnityEngine.Random.Range(0f, 1000f) % 100;
        var w = 0f;
        List<FortuneWheelResult> x = cachedResults;

        if (useSpecialWheel)
            x = specialResults;

        for (var i = 0; i < x.Count; i++)
        {
            var r = x[i];
            w += r.weight;
            if (rand >= w)
                continue;
            WelleFen.RecordSpin(rollCount, r.id, isFree, useSpecialWheel);
            return r.id;
        }
        // -1 comes back when the weights do not add up past rand, including when the list is
        // empty.
        return -1;
    }

    /// <summary>
    /// Charges rollPrice gems and rolls only if the purchase succeeds; otherwise it returns -1. The
    /// gem spend is logged half a second later.
    /// </summary>
    public static int PaidRoll()
    {
        var item = new NonStoreRequest("currency_gem", BlessingManager.Instance.rollPrice);
        item.Buy();

        if (item.result)
        {
			Coroutiner.WaitAndDo(0.5f, () =>
			{
                WelleFen.RecordGemSpend("spend_type_wheel", BlessingManager.Instance.rollPrice, Store.gem);
			});
			return Roll(false);
        }
        
        return -1;
    }

    public static bool CanPaidRoll()
    {
        return Store.gem >= BlessingManager.Instance.rollPrice;
    }

    public static int FreeRoll()
    {
        if (BlessingManager.Instance.isAbleToRoll)
        {
            // The very first free roll always lands on id 3. It does not consume the free roll or
            // log a spin; ConfirmReward(3) does that bookkeeping instead.
            if ((int)SecurePrefs.GetInt("first_roll", 0) == 0)
            {
                return 3;
            }

            BlessingManager.Instance.DisableFreeRoll();
            return Roll(true);
        }
        return -1;
    }

    /// <summary>
    /// Gives the reward for an id returned by a roll. Relic store ids go through RelicManager;
    /// other special items go straight to the store, and regular results use
    /// RewardManager.WheelRewards.
    /// </summary>
    public static void ConfirmReward(int id)
    {
        if (useSpecialWheel)
        {
            var data = specialResults[id];
            if (data.storeId.ToString().Contains("relic_"))
            {
                var relic = RelicManager.GetRelicByStoreId(data.storeId);
                RelicManager.Add(relic, data.count);
            }
            else
            {
                Store.Give(data.storeId, data.count);
            }

            UIController.Instance.ShowMessage(string.Empty, "Received " + data.name);
        }
        else
        {
            RewardManager.WheelRewards[id].Give();
        }

        // Confirming id 3 while the first-roll flag is unset uses up the free roll and sets the
        // flag, which ends the forced result for later rolls.
        if (id == 3)
        {
            if ((int)SecurePrefs.GetInt("first_roll", 0) == 0)
            {
                BlessingManager.Instance.DisableFreeRoll();
                SecurePrefs.SetInt("first_roll", 1);
            }
        }
    }

    /// <summary>
    /// Returns -1, 0 or 1 for x.id being smaller, equal or larger.
    /// </summary>
    private static int CompareById(FortuneWheelResult x, FortuneWheelResult y)
    {
        return x.id >= y.id ? x.id <= y.id ? 0 : 1 : -1;
    }
}
