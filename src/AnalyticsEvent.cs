/// <summary>
/// The implicit values run from 0 (tutorial_initiate) to 25 (video_ads). The explicit values below
/// continue that sequence.
/// </summary>
public enum AnalyticsEvent
{
    tutorial_initiate, // tutorial start
    tutorial_complete, // tutorial finish

    stage_start, // stage start
    /// <summary>
    /// The 3-minute mark decides whether stage_finish or stage_finish_post is used.
    /// </summary>
    stage_finish, // stage lost before 3 m
    stage_finish_post, // after 3m

    character_level_up, // in almanac
    character_unlock, // from about screen
    character_train, // from about screen

    character_killed, // killed after revival is used/ force revived

    reward_almanac, // free gold and gem from almanac
    reward_daily, // free gold and gem from daily reward

    play_session_start, // session without death
    play_session_daily, // first login of each day
    play_session_daily_post, // first login of each day greater than 0
    play_session_end, // every death

    action_special, // unit special abilities (hades, etc) ONLY
    control_changed, // from settings page

    wheel_spin, // fortune wheel spun

    fuse, // fusion of almanac tokens into a chest

    scene_changed, // a screen/scene is opened
    scene_gem_landed,

    chest_open,

    iap_first, // first iap purchase
    iap,

    gem_spend,

    video_ads,

    /// <summary>
    /// 26 equals the next implicit value. A member inserted above would also take 26 and duplicate
    /// this one, since C# permits duplicate enum values.
    /// </summary>
    event_reward_get = 26,

    wave_new = 27,

    intro_first = 28,
}
/// <summary>
/// AnalyticsParam
/// Stores parameters names used for analytics
/// </summary>
public enum AnalyticsParam
{
    tutorial_time_spent, // time elapsed of tutorial completion in seconds
    tutorial_step, // label of tutorial step, constants listed at AnalyticsStringValues

    control_type, // of string values constants_stringValue

    stage_name, // label of stage, constant for story mode
    stage_won,
    /// <summary>
    /// String and numeric forms of the same value. For example, stage_mission_x and 5.
    /// </summary>
    stage_max, // max stage attained in string e.g. stage_mission_x
    stage_max_int, // max stage attained in number e.g. 5
    stage_is_latest, // in progress of the latest stage? yes/no
    stage_duration,
    stage_gold_gain,
    stage_gem_gain,
    stage_normal_gain, // events
    stage_pandora_gain, // events
    event_item_gain,
    event_item_gain_total,
    is_synced, // sync or not on new account
    event_milestone, // max stage in x
    event_id,

    character_name, // of string values constants_stringValue
    character_stat_health, // unlocking/upgrade
    character_stat_attack,
    character_stat_special,
    character_level, // character initial level
    character_level_group, // grouping of initial levels
    character_source,
    character_skin_name, // purchasable skin name, all upper cases
    character_unlock_total, // number of total unlocked character including initial ones
    character_train_type,
    character_train_level,
    character_train_cost,
    character_leon_level,
    character_ariadne_level,
    character_zoe_level,

    currency_gold, // purchase SC only
    currency_gem, // purchase HC only
    currency_gold_group, // grouping
    currency_gem_group, // grouping

    reward_almanac_name,
    reward_almanac_tier,

    /// <summary>
    /// Ranges from 1 to 7, not from 0.
    /// </summary>
    reward_daily_day, // day of week 1-7

    play_session_group, // grouping
    play_session_source, // of string values constants_stringValue
    play_time_total, // total playtime from session start

    time_zone,// time zone formatted in string

    stamina_start,
    stamina_end,
    stamina_used,

    token_zeus,
    token_poseidon,
    token_hades,

    relic_name,
    relic_star,

    relic_name_2,
    relic_star_2,

    relic_count_1_3,
    relic_count_4,
    relic_count_5,

    zombie_name,
    zombie_count,
    status_effect_count,

    action_special_name, // general, of string values constants_stringValue
    action_source,

    wheel_spin_count, // free and gem combined
    wheel_spin_reward,
    wheel_free, // spin/recharge
    wheel_is_special, // special reward or not

    scene_name,
    scene_source,

    chest_type,

    iap_pid, // product ID
    iap_revenue,
    iap_count, // purchase count of the same iap

    spend_type,
    spend_amount,
    /// <summary>
    /// No lower cap, so a negative value means the player could not afford the spend.
    /// </summary>
    gem_after_spend, // note: no cap, negative count means insufficient

    video_ads_source,

    wave_trigger, // time | interval | counter
    wave_interval,
    wave_counter,

    intro_skipped, // yes / no

}

/// <summary>
/// Values ending in an underscore are prefixes to be completed. For example, STAGE_STORY followed
/// by "3" gives "stage_story_3".
/// </summary>
public static class AnalyticsStringValues
{
    public const string TUTORIAL_STEP_HOWTO = "tutorial_step_howto";
    public const string TUTORIAL_STEP_SKILL = "tutorial_step_skill";
    public const string TUTORIAL_STEP_WHEEL = "tutorial_step_wheel";
    public const string TUTORIAL_STEP_UPGRADE = "tutorial_step_upgrade";
    public const string TUTORIAL_STEP_EQUIP = "tutorial_step_equip";
    public const string TUTORIAL_STEP_BUY_CHEST = "tutorial_step_buy_chest";
    public const string TUTORIAL_STEP_FUSE = "tutorial_step_fuse";
    public const string TUTORIAL_STEP_REVIVE = "tutorial_step_revive";
    public const string TUTORIAL_STEP_STAMINA = "tutorial_step_stamina";

    public const string CONTROL_TOUCH = "control_touch";
    public const string CONTROL_BUTTON = "control_button";

    public const string STAGE_STORY = "stage_story_";
    public const string STAGE_ENDLESS = "stage_endless";
    public const string STAGE_EVENT = "stage_event";

    public const string EVENT_MILESTONE = "event_milestone_";
    public const string EVENT_ID = "event_id_";

    public const string CHARACTER_NAME = "character_name_";
    public const string CHARACTER_SKIN_NAME = "character_skin_";
    public const string CHARACTER_SOURCE_PURCHASE = "character_source_purchase";
    public const string CHARACTER_SOURCE_EVENT = "character_source_event";
    public const string CHARACTER_SOURCE_ACHIEVEMENT = "character_source_achievement";
    /// <summary>
    /// The five CHARACTER_LEVEL_* values are the buckets for character_level_group, and
    /// CHARACTER_LEVEL_ERROR covers a level outside them.
    /// </summary>
    public const string CHARACTER_LEVEL_1 = "character_level_1"; // regular, heavy
    public const string CHARACTER_LEVEL_2_5 = "character_level_2_5"; // wizard, ranger, leon
    public const string CHARACTER_LEVEL_6_8 = "character_level_6_8"; // uther, griffin, hoplite, koya, zoe, talos
    public const string CHARACTER_LEVEL_9_10 = "character_level_9_10"; // beast, boss, ariadne
    public const string CHARACTER_LEVEL_ERROR = "character_level_error";

    public const string CHARACTER_TRAIN_HEALTH = "character_train_health";
    public const string CHARACTER_TRAIN_DAMAGE = "character_train_damage";
    public const string CHARACTER_TRAIN_SPECIAL = "character_train_special";

    public const string CHARACTER_TRAIN_SKILL = "character_train_skill"; // unlock leon, ariadne, and zoe

    /// <summary>
    /// Upper case, unlike the other values, so reports must match this casing exactly.
    /// </summary>
    public const string CURRENCY_GOLD_GROUP = "CURRENCY_GOLD_GROUP_";
    public const string CURRENCY_GEM_GROUP = "CURRENCY_GEM_GROUP_";

    public const string PLAY_SESSION_GROUP = "play_session_group_";
    public const string SESSION_SOURCE_NORMAL = "session_source_normal";
    public const string SESSION_SOURCE_STAMINA_FULL = "session_source_<value>_full";
    public const string SESSION_SOURCE_WHEEL_READY = "session_source_wheel_ready";
    public const string SESSION_SOURCE_COME_BACK = "session_source_come_back";

    public const string RELIC_NAME = "relic_name_"; // + token.name
    public const string RELIC_NAME_NONE = "relic_name_none";
    public const string RELIC_STAR = "relic_star_";

    public const string ZOMBIE_NAME = "zombie_name_"; // + zombie.name

    public const string ACTION_SPECIAL_SKILL = "action_special_skill";
    public const string ACTION_SPECIAL_HADES = "action_special_hades";
    public const string ACTION_SPECIAL_ZEUS = "action_special_zeus";
    public const string ACTION_SPECIAL_POSEIDON = "action_special_poseidon";
    public const string ACTION_SOURCE_PLAYER = "action_source_player";
    public const string ACTION_SOURCE_DUNGEON = "action_source_dungeon";

    public const string WHEEL_REWARD = "wheel_reward_";

    public const string SCENE_NAME_TEMPLE = "scene_name_temple";
    public const string SCENE_NAME_CHARACTER = "scene_name_character";
    public const string SCENE_NAME_WHEEL = "scene_name_wheel";
    public const string SCENE_NAME_RELIC = "scene_name_relic";
    public const string SCENE_NAME_ALMANAC = "scene_name_almanac";
    public const string SCENE_NAME_MAIN = "scene_name_main";
    public const string SCENE_NAME_GAME = "scene_name_game";
    public const string SCENE_NAME_PAUSE = "scene_name_pause";

    public const string GEM_SOURCE_NOT_ENOUGH = "gem_source_not_enough";
    public const string GEM_SOURCE_PROMOTION = "gem_source_promotion";
    public const string GEM_SOURCE_NORMAL = "gem_source_normal";
    public const string GEM_SOURCE_MENUHUB = "gem_source_menuhub";
    public const string GEM_SOURCE_BUNDLE = "gem_source_bundle";
    public const string GEM_SOURCE_CHESTPROMO = "gem_source_chestpromo";

    public const string CHEST_TYPE_NORMAL = "chest_type_normal";
    public const string CHEST_TYPE_PANDORA = "chest_type_pandora";
    public const string CHEST_TYPE_TITAN = "chest_type_titan";

    public const string SPEND_TYPE_HOPLITE_OVERLORD = "spend_type_hoplite_overlord"; // revive
    public const string SPEND_TYPE_ARCHER = "spend_type_archer"; // equip ability
    public const string SPEND_TYPE_ARCHER_OVERLORD = "spend_type_archer_overlord";
    public const string SPEND_TYPE_ORACLE = "spend_type_oracle";
    public const string SPEND_TYPE_ORACLE_OVERLORD = "spend_type_oracle_overlord";
    public const string SPEND_TYPE_WHEEL = "spend_type_wheel";
    public const string SPEND_TYPE_REFILL = "spend_type_refill";
    public const string SPEND_TYPE_REVIVE = "spend_type_revive";
    public const string SPEND_TYPE_CHEST_NORMAL = "spend_type_chest_normal";
    public const string SPEND_TYPE_CHEST_PANDORA = "spend_type_chest_pandora";
    public const string SPEND_TYPE_CHEST_TITAN = "spend_type_chest_titan";
    public const string SPEND_TYPE_CONVERT = "spend_type_convert"; // SC to HC

    public const string ADS_SOURCE_REVIVE = "ads_source_revive";
    public const string ADS_SOURCE_GEM = "ads_source_gem";
    public const string ADS_SOURCE_DOUBLE = "ads_source_double"; // chest and wheel
    public const string ADS_SOURCE_REFILL = "ads_source_refill";

    public const string WAVE_TRIGGER_TIMEOUT = "wave_trigger_timeout";
    public const string WAVE_TRIGGER_NOZOMBIE = "wave_trigger_nozombie";

}
