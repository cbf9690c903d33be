using System.Collections.Generic;
using System.Text;
using Soomla;
using Soomla.Store;
using UnityEngine;

public static class RewardManager {

    #region Property

    public const string REWARD_GEM_VIDEO = "reward_gem_video";

    public const string REWARD_DAILY = "reward_daily_";

    public const string REWARD_FREE_CHEST = "reward_free_chest";

    /// <summary>
    /// Gets the watch video reward.
    /// </summary>
    /// <value>The watch video reward.</value>
    public static Reward WatchVideoReward { get; private set; }

    /// <summary>
    /// Gets the daily rewards.
    /// </summary>
    /// <value>The daily rewards.</value>
    public static SequenceReward DailyRewards { get; private set; }

    /// <summary>
    /// Gets the almanac rewards.
    /// </summary>
    /// <value>The almanac rewards.</value>
    public static Dictionary<int, Reward> AlmanacRewards { get; private set; }

    /// <summary>
    /// Gets the wheel rewards.
    /// </summary>
    /// <value>The wheel rewards.</value>
    public static Dictionary<int, Reward> WheelRewards { get; private set; }

    /// <summary>
    /// Gets the daily free chest.
    /// </summary>
    /// <value>The daily free chest.</value>
    private static Reward DailyFreeChest { get; set; }

    #endregion

    #region Method

    /// <summary>
    /// Initializes the reward.
    /// </summary>
    public static void InitializeReward () {
        var backendService = ApplicationController.Instance.GetBackendService ();
        // Video gems can be claimed any number of times, and each claim gives one gem.
        WatchVideoReward = new VirtualItemReward (REWARD_GEM_VIDEO, "Gems Reward", "currency_gem", 1, Schedule.AnyTimeUnLimited ());
        List<Reward> dailyRewards = new List<Reward> ();
        var t = backendService.GetDailyRewards ();
        if (t != null) {
            // Day numbering starts at 1 from the list order, so the third backend entry becomes
            // "reward_daily_3". When the backend returns null the sequence is simply empty.
            for (int i = 0; i < t.Count; ++i) {
                var single = t[i];
                var day = (i + 1).ToString ();
                dailyRewards.Add (new VirtualItemReward (REWARD_DAILY + day, "Day " + day + " Reward", single.id, single.amount, Schedule.AnyTimeUnLimited ()));
            }
        }
        DailyRewards = new SequenceReward (REWARD_DAILY, "Daily Rewards", dailyRewards);
        DailyRewards.Schedule = Schedule.AnyTimeUnLimited ();

        AlmanacRewards = new Dictionary<int, Reward> ();
        foreach (var p in ZombieManager.GetAlmanacRewards ()) {
            // Each almanac reward is once-only, and its key is the almanac id, so a duplicate id
            // makes Add throw.
            AlmanacRewards.Add (p.id, new VirtualItemReward (p.rewardId, string.Empty, "currency_gem", p.reward, Schedule.AnyTimeOnce ()));
        }

        WheelRewards = FortuneWheelManager.GetRewards ();
        DailyFreeChest = new VirtualItemReward (REWARD_FREE_CHEST, "Daily Free Chest", "chest_normal", 1, Schedule.AnyTimeUnLimited ());
        // Plain assignment replaces any earlier handler, so this must be the only listener for
        // given rewards.
        CoreEvents.OnRewardGiven = OnRewardGiven;
    }

    /// <summary>
    /// Determines whether this instance can claim free chest.
    /// </summary>
    /// <returns><c>true</c> if this instance can claim free chest; otherwise, <c>false</c>.</returns>
    public static bool CanClaimFreeChest () {
        var backendService = ApplicationController.Instance.GetBackendService ();
        // The false argument only checks the day without marking it, unlike ClaimFreeChest below.
        return DateTimeUtil.IsUniqueToday (REWARD_FREE_CHEST, backendService.ServerTime.Date, false);
    }

    /// <summary>
    /// Gets the free chest remaining.
    /// </summary>
    /// <returns>The free chest remaining.</returns>
    public static System.TimeSpan GetFreeChestRemaining () {
        var backendService = ApplicationController.Instance.GetBackendService ();
        return DateTimeUtil.GetDailyUniqueRemaining (REWARD_FREE_CHEST, backendService.ServerTime);
    }

    /// <summary>
    /// Claims the free chest.
    /// </summary>
    public static void ClaimFreeChest () {
        // A full relic inventory blocks the claim before the day is marked as used, so the player
        // can try again later that same day.
        if (!RelicManager.isInventoryFull) {
            var backendService = ApplicationController.Instance.GetBackendService ();
            // Passing true marks today as used, so a second claim on the same server day gives
            // nothing.
            if (DateTimeUtil.IsUniqueToday (REWARD_FREE_CHEST, backendService.ServerTime.Date, true)) {
                DailyFreeChest.Give ();
            }
        } else {
            UIController.Instance.ShowMessage (Localization.Get ("dialog.title.RelicFull"), Localization.Get ("dialog.message.RelicFull"));
        }
    }

    /// <summary>
    /// Gets the reward.
    /// </summary>
    /// <returns>The reward.</returns>
    /// <param name="vir">Vir.</param>
    private static string GetRewardString (VirtualItemReward vir) {
        var sb = new StringBuilder ("Received ");
        if (vir is RewardGroup) {
            var group = vir as RewardGroup;
            for (int i = 0; i < group.AssociatedItemIds.Length; ++i) {
                // The ids and amounts must line up by index, and every id must exist in the store,
                // or the name lookup fails.
                sb.Append ('\n').Append ((int)group.Amounts[i]).Append (' ').Append (StoreInfo.GetItemByItemId (group.AssociatedItemIds[i]).Name);
            }
        } else {
            sb.Append (vir.Amount).Append (' ').Append (StoreInfo.GetItemByItemId (vir.AssociatedItemId).Name);
        }
        return sb.ToString ();
    }

    #endregion

    #region Event

    /// <summary>
    /// Raises the reward given event.
    /// </summary>
    /// <param name="reward">Reward.</param>
    private static void OnRewardGiven (Reward reward) {
        // A free chest opens straight away instead of showing a message. Daily rewards show no
        // popup here, because any id containing "reward_daily_" is skipped.
        if (reward.ID.Equals (REWARD_FREE_CHEST)) {
            var vir = reward as VirtualItemReward;
            RelicManager.Open (RelicManager.GetChestByStoreId (vir.AssociatedItemId), true, false);
        } else if (!reward.ID.Contains (REWARD_DAILY) && reward is VirtualItemReward) {
            var vir = reward as VirtualItemReward;
            UIController.Instance.ShowMessage (vir.Name, GetRewardString (vir));
        }
    }

    #endregion
}
