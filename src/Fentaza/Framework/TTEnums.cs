/*
 * Defines the shared enums for reward view states, notification and match button actions,
 * achievement, inventory, item request and reward statuses, friend and gifting types, leaderboard
 * time frames and types, notification categories, address requirements, reward categories and
 * types, survey actions and leaderboard item categories. All of them except TTPhysicalAddressType
 * use implicit values starting at 0, so reordering their members changes the integers they convert
 * to.
 */
namespace Fentaza.Framework
{
    public enum RewardViewState
    {
        Catalogue,
        PlayerProfile,
        History,
        Redeem,
        Survey,
        Claim,
        Address
    }

    public enum SubButtonAction
    {
        NOTIF_REDEEM,
        NOTIF_MORE_INFO,
        NOTIF_OK,
        NOTIF_DENY,
        MATCH_CANCEL,
        MATCH_START,
        MATCH_REMATCH,
        MATCH_CLOSE,
        MATCH_ACCEPT,
        MATCH_DENY
    }

    public enum TTAchievementActionStatus
    {
        Active,
        InActive,
        Suspended,
        Disabled
    }

    public enum TTAchievementActionType
    {
        Point,
        Reward
    }

    /// <summary>
    /// Draft shifts the later members, so Suspended is 3 here but 2 in TTAchievementActionStatus,
    /// and the two enums can't be converted into each other by integer value.
    /// </summary>
    public enum TTAchievementStatus
    {
        Active,
        InActive,
        Draft,
        Suspended,
        Disabled
    }

    public enum TTAchievementTransactionStatus
    {
        Success,
        Failed
    }

    public enum TTFriendType
    {
        Fentaza,
        Facebook
    }

    public enum TTGiftingType
    {
        Ask,
        Give
    }

    public enum TTInventoryStatus
    {
        Active,
        InActive,
        Suspended,
        Disabled
    }

    public enum TTItemRequestStatus
    {
        Pending,
        Ended,
        Viewed,
        Cancelled
    }

    public enum TTItemRequestType
    {
        Monologue,
        Dialogue
    }

    public enum TTLeaderboardTimeFrame
    {
        AllTime,
        Monthly,
        Weekly,
        Daily
    }

    public enum TTLeaderboardType
    {
        Global,
        Social
    }

    public enum TTNotificationItemCategory
    {
        MATCH,
        REWARD,
        REQUEST
    }

    public enum TTPhysicalAddressType
    {
        /// <summary>
        /// Values are explicitly 0, 1 and 11. Casting any other integer, such as 2, gives an
        /// unnamed value that Enum.IsDefined rejects.
        /// </summary>
        NoAddressRequired = 0,
        AddressOnly = 1,
        AddressAndContactNumberRequired = 11
    }

    public enum TTRewardCategory
    {
        None,
        Featured,
        BeautyFashion,
        DigitalGoods,
        HealthFitness,
        HomeLiving,
        ITElectronics,
        FoodBeverages,
        ToysGames,
        TravelLeisure,
        Others
    }

    public enum TTRewardStatus
    {
        Pending,
        Processed,
        Claimed,
        Expired,
        Cancelled,
        Failed
    }

    public enum TTRewardType
    {
        Email,
        Link,
        Instant
    }

    public enum TTSurveyAction
    {
        Redeem,
        Claim
    }

    public enum TTUILeaderboardItemCategory
    {
        Score,
        MatchOpenForChallenge,
        MatchCreated,
        MatchSent,
        MatchEnded,
        MatchReadyToArchive
    }
}
