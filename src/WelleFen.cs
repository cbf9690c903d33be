using System;
using System.Collections.Generic;
using Fentaza.Framework;

/// <summary>
/// Unified methods to ensure analytics data standard
/// Created on 2016-06-17
/// </summary>
public static class WelleFen {

    /// <summary>
    /// Records the stage start.
    /// </summary>
    /// <param name="playedStage">Played stage.</param>
    public static void RecordStageStart (Stage playedStage) {
        // Stage names go out as "stage_story_" plus the id padded to three digits, so stage 7
        // becomes "stage_story_007".
        RecordCustom (AnalyticsEvent.stage_start, new AnalyticsParam[] { AnalyticsParam.stage_name }, new object[] { playedStage.ToAnalyticsStandard () });
    }

    /// <summary>
    /// Records the stage finish.
    /// </summary>
    /// <param name="playedStage">Played stage.</param>
    /// <param name="isWon">If set to <c>true</c> is won.</param>
    /// <param name="isLatest">If set to <c>true</c> is latest.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="pc">Pc.</param>
    /// <param name="relic1">Relic1.</param>
    /// <param name="star1">Star1.</param>
    /// <param name="relic2">Relic2.</param>
    /// <param name="star2">Star2.</param>
    public static void RecordStageFinish (Stage playedStage, bool isWon, bool isLatest, int duration, PlayerCharacter pc, RelicData relic1, int star1, RelicData relic2, int star2) {
        // The name and value arrays are paired by index, so a parameter added to one list must go
        // in the same position in the other or every later value lands under the wrong key.
        RecordCustom (AnalyticsEvent.stage_finish, new AnalyticsParam[] {
            AnalyticsParam.stage_name,
            AnalyticsParam.stage_won,
            AnalyticsParam.stage_is_latest,
            AnalyticsParam.stage_duration,
            AnalyticsParam.character_name,
            AnalyticsParam.character_stat_attack,
            AnalyticsParam.character_stat_health,
            AnalyticsParam.character_stat_special,
            AnalyticsParam.relic_name,
            AnalyticsParam.relic_star,
            AnalyticsParam.relic_name_2,
            AnalyticsParam.relic_star_2
        }, new object[] {
            playedStage.ToAnalyticsStandard (),
            isWon.ToAnalyticsStandard (),
            isLatest.ToAnalyticsStandard (),
            duration,
            pc.ToAnalyticsStandard (),
            pc.upgrade.GetUpgradeLevel (PlayerCharacterUpgradeType.Attack),
            pc.upgrade.GetUpgradeLevel (PlayerCharacterUpgradeType.Health),
            pc.upgrade.GetUpgradeLevel (PlayerCharacterUpgradeType.Special),
            relic1.ToAnalyticsStandard (),
            "relic_star_" + star1.ToAnalyticsStandard (),
            relic2.ToAnalyticsStandard (),
            "relic_star_" + star2.ToAnalyticsStandard ()
        });
    }

    /// <summary>
    /// Records the stage finish post.
    /// </summary>
    /// <param name="playedStage">Played stage.</param>
    /// <param name="eventItem">Event item.</param>
    /// <param name="gold">Gold.</param>
    /// <param name="gem">Gem.</param>
    /// <param name="normal">Normal.</param>
    /// <param name="pandora">Pandora.</param>
    public static void RecordStageFinishPost (Stage playedStage, int eventItem, int gold, int gem, int normal, int pandora) {
        RecordCustom (AnalyticsEvent.stage_finish_post, new AnalyticsParam[] {
            AnalyticsParam.stage_name,
            AnalyticsParam.event_item_gain,
            AnalyticsParam.stage_gold_gain,
            AnalyticsParam.stage_gem_gain,
            AnalyticsParam.stage_normal_gain,
            AnalyticsParam.stage_pandora_gain
        }, new object[] {
            playedStage.ToAnalyticsStandard (),
            eventItem,
            gold,
            gem,
            normal,
            pandora
        });
    }

    /// <summary>
    /// Records the character level up.
    /// </summary>
    /// <param name="latestStage">Latest stage.</param>
    /// <param name="pc">Pc.</param>
    /// <param name="level">Level.</param>
    public static void RecordCharacterLevelUp (Stage latestStage, PlayerCharacter pc, int level) {
        RecordCustom (AnalyticsEvent.character_level_up, new AnalyticsParam[] {
            AnalyticsParam.stage_max,
            AnalyticsParam.character_name,
            AnalyticsParam.character_level,
            AnalyticsParam.character_level_group,
            AnalyticsParam.stage_max_int
        }, new object[] {
            latestStage.ToAnalyticsStandard (),
            pc.ToAnalyticsStandard (),
            level,
            level.ToLevelGroup (),
            latestStage.id
        });
    }

    /// <summary>
    /// Records the character unlock.
    /// </summary>
    /// <param name="latestStage">Latest stage.</param>
    /// <param name="pc">Pc.</param>
    /// <param name="skin">Skin.</param>
    /// <param name="source">Source.</param>
    public static void RecordCharacterUnlock (Stage latestStage, PlayerCharacter pc, PlayerSkin skin, string source) {
        // When pc is null the skin name is sent in place of the character name, so at least one of
        // pc or skin must be non-null.
        RecordCustom (AnalyticsEvent.character_unlock, new AnalyticsParam[] {
            AnalyticsParam.stage_max,
            AnalyticsParam.character_skin_name,
            AnalyticsParam.character_source,
            AnalyticsParam.stage_max_int
        }, new object[] {
            latestStage.ToAnalyticsStandard (),
            pc != null ? pc.ToAnalyticsStandard () : skin.ToAnalyticsStandard (),
            source,
            latestStage.id
        });
    }

    public static void RecordCharacterTrain (PlayerCharacter pc, string trainType, int trainLevel, int trainCost) {
        RecordCustom (AnalyticsEvent.character_train, new AnalyticsParam[] {
            AnalyticsParam.character_name,
            AnalyticsParam.character_train_type,
            AnalyticsParam.character_train_level,
            AnalyticsParam.character_train_cost
        }, new object[] {
            pc.ToAnalyticsStandard (),
            trainType,
            trainLevel,
            trainCost
        });
    }

    /// <summary>
    /// Records the almanac unlock.
    /// </summary>
    /// <param name="ar">Ar.</param>
    /// <param name="latestStage">Latest stage.</param>
    public static void RecordAlmanacUnlock (AlmanacReward ar, Stage latestStage) {
        // The tier comes from the reward id cycling through 1 to 3: id 0 gives tier 1, id 4 gives
        // tier 2 and id 5 gives tier 3.
        var zombie = ZombieManager.GetSkinBySkinId (ar.skinId);
        RecordCustom (AnalyticsEvent.reward_almanac, new AnalyticsParam[] {
            AnalyticsParam.reward_almanac_name,
            AnalyticsParam.reward_almanac_tier,
            AnalyticsParam.stage_max
        }, new object[] {
            zombie.ToAnalyticsStandard (),
            ar.id % 3 + 1,
            latestStage.ToAnalyticsStandard ()
        });
    }

    #region session

    /// <summary>
    /// Records the session start.
    /// </summary>
    /// <param name="staminaStart">Stamina start.</param>
    /// <param name="sessionSource">Session source.</param>
    public static void RecordSessionStart (int staminaStart, string sessionSource) {
        // The time zone is sent as whole hours of the current UTC offset only, so an offset of
        // +5:30 is recorded as 5.
        RecordCustom (AnalyticsEvent.play_session_start, new AnalyticsParam[] {
            AnalyticsParam.play_session_group,
            AnalyticsParam.stamina_start,
            AnalyticsParam.play_session_source,
            AnalyticsParam.time_zone
        }, new object[] {
            DateTime.Now.ToSessionGroup (),
            staminaStart,
            sessionSource,
            TimeZone.CurrentTimeZone.GetUtcOffset (DateTime.Now).Hours
        });
    }

    /// <summary>
    /// Records the session daily.
    /// </summary>
    /// <param name="leonLevel">Leon level.</param>
    /// <param name="ariadneLevel">Ariadne level.</param>
    /// <param name="zoeLevel">Zoe level.</param>
    /// <param name="gold">Gold.</param>
    /// <param name="gem">Gem.</param>
    /// <param name="isSynced">If set to <c>true</c> is synced.</param>
    public static void RecordSessionDaily (int leonLevel, int ariadneLevel, int zoeLevel, int gold, int gem, bool isSynced) {
        RecordCustom (AnalyticsEvent.play_session_daily, new AnalyticsParam[] {
            AnalyticsParam.character_leon_level,
            AnalyticsParam.character_ariadne_level,
            AnalyticsParam.character_zoe_level,
            AnalyticsParam.currency_gold,
            AnalyticsParam.currency_gem,
            AnalyticsParam.currency_gold_group,
            AnalyticsParam.currency_gem_group,
            AnalyticsParam.is_synced
        }, new object[] {
            leonLevel,
            ariadneLevel,
            zoeLevel,
            gold,
            gem,
            gold.ToGoldGroup (),
            gem.ToGemGroup (),
            isSynced.ToAnalyticsStandard ()
        });
    }

    /// <summary>
    /// Records the session daily post.
    /// </summary>
    /// <param name="count_1_3">Count_1 3.</param>
    /// <param name="count_4">Count_4.</param>
    /// <param name="count_5">Count_5.</param>
    /// <param name="eventItemTotal">Event item total.</param>
    /// <param name="zeus">Zeus.</param>
    /// <param name="poseidon">Poseidon.</param>
    /// <param name="hades">Hades.</param>
    public static void RecordSessionDailyPost (int count_1_3, int count_4, int count_5, int eventItemTotal, int zeus, int poseidon, int hades) {
        RecordCustom (AnalyticsEvent.play_session_daily_post, new AnalyticsParam[] {
            AnalyticsParam.relic_count_1_3,
            AnalyticsParam.relic_count_4,
            AnalyticsParam.relic_count_5,
            AnalyticsParam.event_item_gain_total,
            AnalyticsParam.token_zeus,
            AnalyticsParam.token_poseidon,
            AnalyticsParam.token_hades
        }, new object[] {
            count_1_3,
            count_4,
            count_5,
            eventItemTotal,
            zeus,
            poseidon,
            hades
        });
    }

    /// <summary>
    /// Records the session end.
    /// </summary>
    /// <param name="staminaUsed">Stamina used.</param>
    /// <param name="staminaEnd">Stamina end.</param>
    public static void RecordSessionEnd (int staminaUsed, int staminaEnd) {
        RecordCustom (AnalyticsEvent.play_session_end, new AnalyticsParam[] {
            AnalyticsParam.stamina_used,
            AnalyticsParam.stamina_end
        }, new object[] {
            staminaUsed,
            staminaEnd
        });
    }
    #endregion

    #region action

    /// <summary>
    /// Records the killed event.
    /// </summary>
    /// <param name="stage">Stage.</param>
    /// <param name="pc">Pc.</param>
    /// <param name="killer">Killer.</param>
    /// <param name="relicUsed1">Relic used1.</param>
    /// <param name="relicUsed2">Relic used2.</param>
    /// <param name="statusEffectCount">Status effect count.</param>
    public static void RecordKilledEvent (Stage stage, PlayerCharacter pc, ZombieSkin killer, RelicInventorySlot relicUsed1, RelicInventorySlot relicUsed2, int statusEffectCount) {
        // The name falls back to "relic_name_none" when the relic lookup returns null, but an
        // empty slot still reports star "relic_star_001" rather than a missing value.
        var relic1 = RelicManager.GetRelic (relicUsed1);
        string relicName1 = relic1.ToAnalyticsStandard ();
        string relicLevel1 = relicUsed1 != null ? relicUsed1.star.ToAnalyticsStandard () : 1.ToAnalyticsStandard ();

        var relic2 = RelicManager.GetRelic (relicUsed2);
        string relicName2 = relic2.ToAnalyticsStandard ();
        string relicLevel2 = relicUsed2 != null ? relicUsed2.star.ToAnalyticsStandard () : 1.ToAnalyticsStandard ();

        RecordCustom (AnalyticsEvent.character_killed, new AnalyticsParam[] {
            AnalyticsParam.stage_name,
            AnalyticsParam.character_name,
            AnalyticsParam.zombie_name,
            AnalyticsParam.relic_name,
            AnalyticsParam.relic_star,
            AnalyticsParam.relic_name_2,
            AnalyticsParam.relic_star_2,
            AnalyticsParam.status_effect_count
        }, new object[] {
            stage.ToAnalyticsStandard (),
            pc.ToAnalyticsStandard (),
            killer.ToAnalyticsStandard (),
            relicName1,
            "relic_star_" + relicLevel1,
            relicName2,
            "relic_star_" + relicLevel2,
            statusEffectCount
        });
    }

    /// <summary>
    /// Records the special action.
    /// </summary>
    /// <param name="stage">Stage.</param>
    /// <param name="actionName">Action name.</param>
    /// <param name="zombieCount">Zombie count.</param>
    /// <param name="source">Source.</param>
    public static void RecordSpecialAction (Stage stage, string actionName, int zombieCount, string source = null) {
        // When no source is passed, the action is recorded as player-triggered.
        if (source == null)
            source = "action_source_player";
        RecordCustom (AnalyticsEvent.action_special, new AnalyticsParam[] {
            AnalyticsParam.stage_name,
            AnalyticsParam.action_special_name,
            AnalyticsParam.zombie_count,
            AnalyticsParam.action_source
        }, new object[] {
            stage.ToAnalyticsStandard (),
            actionName,
            zombieCount,
            source
        });
    }
    #endregion

    #region misc

    /// <summary>
    /// Records the spin.
    /// </summary>
    /// <param name="spinCount">Spin count.</param>
    /// <param name="spinReward">Spin reward.</param>
    /// <param name="isFree">If set to <c>true</c> is free.</param>
    /// <param name="isSpecial">If set to <c>true</c> is special.</param>
    public static void RecordSpin (int spinCount, int spinReward, bool isFree, bool isSpecial) {
        // The reward index is padded to two digits, so reward 3 becomes "wheel_reward_03".
        RecordCustom (AnalyticsEvent.wheel_spin, new AnalyticsParam[] {
            AnalyticsParam.wheel_spin_count,
            AnalyticsParam.wheel_spin_reward,
            AnalyticsParam.wheel_free,
            AnalyticsParam.wheel_is_special
        }, new object[] {
            spinCount,
            "wheel_reward_" + spinReward.ToString ("00"),
            isFree.ToAnalyticsStandard (),
            isSpecial.ToAnalyticsStandard ()
        });
    }

    /// <summary>
    /// Records the fuse.
    /// </summary>
    /// <param name="relic">Relic.</param>
    /// <param name="star">Star.</param>
    public static void RecordFuse (RelicData relic, int star) {
        RecordCustom (AnalyticsEvent.fuse, new AnalyticsParam[] {
            AnalyticsParam.relic_name,
            AnalyticsParam.relic_star
        }, new object[] {
            relic.ToAnalyticsStandard (),
            "relic_star_" + star.ToAnalyticsStandard ()
        });
    }

    /// <summary>
    /// Records the scene change.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public static void RecordSceneChange (string sceneName) {
        RecordCustom (AnalyticsEvent.scene_changed, new AnalyticsParam[] { AnalyticsParam.scene_name }, new object[] { sceneName });
    }

    /// <summary>
    /// Records the gem landed.
    /// </summary>
    /// <param name="source">Source.</param>
    public static void RecordGemLanded (string source) {
        RecordCustom (AnalyticsEvent.scene_gem_landed, new AnalyticsParam[] { AnalyticsParam.scene_source }, new object[] { source });
    }

    /// <summary>
    /// Records the chest open.
    /// </summary>
    /// <param name="relic">Relic.</param>
    /// <param name="star">Star.</param>
    /// <param name="chestType">Chest type.</param>
    public static void RecordChestOpen (RelicData relic, int star, string chestType) {
        RecordCustom (AnalyticsEvent.chest_open, new AnalyticsParam[] {
            AnalyticsParam.relic_name,
            AnalyticsParam.relic_star,
            AnalyticsParam.chest_type
        }, new object[] {
            relic.ToAnalyticsStandard (),
            "relic_star_" + star.ToAnalyticsStandard (),
            chestType
        });
    }

    /// <summary>
    /// Records the purchase.
    /// </summary>
    /// <param name="pid">Pid.</param>
    /// <param name="revenue">Revenue.</param>
    /// <param name="latestStage">Latest stage.</param>
    /// <param name="iapCount">Iap count.</param>
    /// <param name="unlockedChar">Unlocked char.</param>
    /// <param name="source">Source.</param>
    public static void RecordPurchase (string pid, float revenue, Stage latestStage, int iapCount, int unlockedChar, string source) {
        RecordCustom (AnalyticsEvent.iap, new AnalyticsParam[] {
            AnalyticsParam.iap_pid,
            AnalyticsParam.play_session_group,
            AnalyticsParam.stage_max,
            AnalyticsParam.iap_revenue,
            AnalyticsParam.iap_count,
            AnalyticsParam.character_unlock_total,
            AnalyticsParam.scene_source
        }, new object[] {
            pid,
            DateTime.Now.ToSessionGroup (),
            latestStage.ToAnalyticsStandard (),
            revenue,
            iapCount,
            unlockedChar,
            source
        });
    }

    /// <summary>
    /// Records the gem spend.
    /// </summary>
    /// <param name="spendType">Spend type.</param>
    /// <param name="spendAmount">Spend amount.</param>
    /// <param name="afterSpend">After spend.</param>
    public static void RecordGemSpend (string spendType, int spendAmount, int afterSpend) {
        RecordCustom (AnalyticsEvent.gem_spend, new AnalyticsParam[] {
            AnalyticsParam.spend_type,
            AnalyticsParam.spend_amount,
            AnalyticsParam.gem_after_spend
        }, new object[] {
            spendType,
            spendAmount,
            afterSpend
        });
    }

    /// <summary>
    /// Records the video ads.
    /// </summary>
    /// <param name="source">Source.</param>
    public static void RecordVideoAds (string source) {
        RecordCustom (AnalyticsEvent.video_ads, new AnalyticsParam[] { AnalyticsParam.video_ads_source }, new object[] { source });
    }

    /// <summary>
    /// Records the event reward gain.
    /// </summary>
    /// <param name="e">E.</param>
    /// <param name="mileStone">Mile stone.</param>
    public static void RecordEventRewardGain (EventQuest e, int mileStone) {
        RecordCustom (AnalyticsEvent.event_reward_get, new AnalyticsParam[] { AnalyticsParam.event_milestone, AnalyticsParam.event_id }, new object[] { "event_milestone_" + mileStone.ToString ("00"), e.ToAnalyticsStandard () });
    }

    /// <summary>
    /// Records the new wave.
    /// </summary>
    /// <param name="stage">Stage.</param>
    /// <param name="trigger">Trigger.</param>
    /// <param name="interval">Interval.</param>
    /// <param name="counter">Counter.</param>
    public static void RecordNewWave (Stage stage, string trigger, float interval, int counter) {
        RecordCustom (AnalyticsEvent.wave_new, new AnalyticsParam[] {
            AnalyticsParam.stage_name,
            AnalyticsParam.wave_trigger,
            AnalyticsParam.wave_interval,
            AnalyticsParam.wave_counter
        }, new object[] {
            stage.ToAnalyticsStandard (),
            trigger,
            interval,
            counter
        });
    }
    #endregion

    #region custom event

    /// <summary>
    /// Records the transaction.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    /// <param name="price">Price.</param>
    /// <param name="currency">Currency.</param>
    /// <param name="receipt">Receipt.</param>
    /// <param name="signature">Signature.</param>
    public static void RecordTransaction (string productId, decimal price, string currency, string receipt = null, string signature = null) {
        // This bypasses the parameter naming standard and passes the store transaction straight to
        // the SDK.
        FentazaSDK.Analytics.SendIAPTransactionEvent (productId, price, currency, receipt, signature);
    }

    /// <summary>
    /// Records the custom.
    /// </summary>
    /// <param name="eventKey">Event key.</param>
    /// <param name="parameter">Parameter.</param>
    public static void RecordCustom (string eventKey, Dictionary<string, object> parameter) {
        FentazaSDK.Analytics.SendCustomEvent (eventKey, parameter);
    }

    /// <summary>
    /// Records the custom.
    /// </summary>
    /// <param name="eventKey">Event key.</param>
    /// <param name="parameter">Parameter.</param>
    public static void RecordCustom (AnalyticsEvent eventKey, Dictionary<AnalyticsParam, object> parameter) {
        RecordCustom (eventKey.ToString (), ConvertParameter (parameter));
    }

    /// <summary>
    /// Records the custom.
    /// </summary>
    /// <param name="eventKey">Event key.</param>
    /// <param name="paramNames">Parameter names.</param>
    /// <param name="paramValues">Parameter values.</param>
    public static void RecordCustom (AnalyticsEvent eventKey, AnalyticsParam[] paramNames, object[] paramValues) {
        RecordCustom (eventKey.ToString (), BuildParameter (paramNames, paramValues));
    }

    /// <summary>
    /// Records the custom.
    /// </summary>
    /// <param name="eventKey">Event key.</param>
    public static void RecordCustom (AnalyticsEvent eventKey) {
        // This sends the event with no parameter dictionary at all, rather than an empty one.
        RecordCustom (eventKey.ToString (), null as Dictionary<string, object>);
    }

    /// <summary>
    /// Converts the parameter.
    /// </summary>
    /// <returns>The parameter.</returns>
    /// <param name="parameter">Parameter.</param>
    public static Dictionary<string, object> ConvertParameter (Dictionary<AnalyticsParam, object> parameter) {
        // A null map passes through as null, so the event is sent without parameters.
        if (parameter == null)
            return null;
        var parameters = new Dictionary<string, object> ();
        foreach (var param in parameter) {
            parameters.Add (param.Key.ToString (), param.Value);
        }
        return parameters;
    }

    /// <summary>
    /// Builds the parameter.
    /// </summary>
    /// <returns>The parameter.</returns>
    /// <param name="paramNames">Parameter names.</param>
    /// <param name="paramValues">Parameter values.</param>
    public static Dictionary<string, object> BuildParameter (AnalyticsParam[] paramNames, object[] paramValues) {
        // If either array is null the event is sent without parameters. The values array must be
        // at least as long as the names array or indexing throws, and extra values are ignored. A
        // repeated name makes Add throw, so the event is never sent.
        if (paramNames == null || paramValues == null)
            return null;
        var parameter = new Dictionary<string, object> ();
        for (int i = 0; i < paramNames.Length; ++i) {
            parameter.Add (paramNames[i].ToString (), paramValues[i]);
        }
        return parameter;
    }
    #endregion

    #region extension methods

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="randomString">Random string.</param>
    private static string ToAnalyticsStandard (this string randomString) {
        // Spaces become underscores and letters go lower case, so "Fire Orb" becomes "fire_orb".
        return randomString.Replace (' ', '_').ToLower ();
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="b">If set to <c>true</c> b.</param>
    private static string ToAnalyticsStandard (this bool b) {
        // Booleans are sent as upper-case text rather than as bool values.
        return b ? "TRUE" : "FALSE";
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="randomInt">Random int.</param>
    private static string ToAnalyticsStandard (this int randomInt) {
        // Numbers are padded to at least three digits; 1000 and above keep all their digits.
        return randomInt.ToString ("000");
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="e">E.</param>
    private static string ToAnalyticsStandard (this EventQuest e) {
        // Event ids are padded to four digits, so id 12 becomes "event_id_0012".
        return "event_id_" + e.id.ToString ("0000");
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="stage">Stage.</param>
    private static string ToAnalyticsStandard (this Stage stage) {
        // An Endless run plays no stage of the story (BasicGame.playedStage is null there).
        if (stage == null)
            return AnalyticsStringValues.STAGE_ENDLESS;
        return "stage_story_" + stage.id.ToAnalyticsStandard ();
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="pc">Pc.</param>
    private static string ToAnalyticsStandard (this PlayerCharacter pc) {
        return "character_name_" + pc.name.ToAnalyticsStandard ();
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="skin">Skin.</param>
    private static string ToAnalyticsStandard (this PlayerSkin skin) {
        return "character_skin_" + skin.name.ToAnalyticsStandard ();
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="skin">Skin.</param>
    private static string ToAnalyticsStandard (this ZombieSkin skin) {
        return "zombie_name_" + skin.name.ToAnalyticsStandard ();
    }

    /// <summary>
    /// To the analytics standard.
    /// </summary>
    /// <returns>The analytics standard.</returns>
    /// <param name="relic">Relic.</param>
    private static string ToAnalyticsStandard (this RelicData relic) {
        if (relic == null) {
            return "relic_name_none";
        }
        return "relic_name_" + relic.name.ToAnalyticsStandard ();
    }

    /// <summary>
    /// To the level group.
    /// </summary>
    /// <returns>The level group.</returns>
    /// <param name="level">Level.</param>
    private static string ToLevelGroup (this int level) {
        // Levels outside 1 to 10, including 0 and negatives, fall into the error group.
        switch (level) {
            case 1:
                return "character_level_1";
            case 2:
            case 3:
            case 4:
            case 5:
                return "character_level_2_5";
            case 6:
            case 7:
            case 8:
                return "character_level_6_8";
            case 9:
            case 10:
                return "character_level_9_10";
            default:
                return "character_level_error";
        }
    }

    /// <summary>
    /// To the gold group.
    /// </summary>
    /// <returns>The gold group.</returns>
    /// <param name="gold">Gold.</param>
    private static string ToGoldGroup (this int gold) {
        // Negative gold also lands in the lowest group, and 100000 itself belongs to the 50000 to
        // 100000 group, not the top one.
        if (gold <= 999) {
            return "CURRENCY_GOLD_GROUP_0_999";
        } else if (gold >= 1000 && gold <= 9999) {
            return "CURRENCY_GOLD_GROUP_1000_9999";
        } else if (gold >= 10000 && gold <= 49999) {
            return "CURRENCY_GOLD_GROUP_10000_49999";
        } else if (gold >= 50000 && gold <= 100000) {
            return "CURRENCY_GOLD_GROUP_50000_100000";
        } else if (gold > 100000) {
            // Every int is covered by the branches above, so the empty string is never returned in
            // practice.
            return "CURRENCY_GOLD_GROUP_100000";
        }
        return string.Empty;
    }

    /// <summary>
    /// To the gem group.
    /// </summary>
    /// <returns>The gem group.</returns>
    /// <param name="gem">Gem.</param>
    private static string ToGemGroup (this int gem) {
        // Negative gem counts also land in the lowest group, and exactly 3000 belongs to the 2001
        // to 3000 group.
        if (gem <= 4) {
            return "CURRENCY_GEM_GROUP_0_4";
        } else if (gem >= 5 && gem <= 20) {
            return "CURRENCY_GEM_GROUP_5_20";
        } else if (gem >= 21 && gem <= 200) {
            return "CURRENCY_GEM_GROUP_21_200";
        } else if (gem >= 201 && gem <= 1000) {
            return "CURRENCY_GEM_GROUP_201_1000";
        } else if (gem >= 1001 && gem <= 2000) {
            return "CURRENCY_GEM_GROUP_1001_2000";
        } else if (gem >= 2001 && gem <= 3000) {
            return "CURRENCY_GEM_GROUP_2001_3000";
        } else if (gem > 3000) {
            return "CURRENCY_GEM_GROUP_3000";
        }
        return string.Empty;
    }

    /// <summary>
    /// To the session group.
    /// </summary>
    /// <returns>The session group.</returns>
    /// <param name="time">Time.</param>
    private static string ToSessionGroup (this DateTime time) {
        int hour = time.Hour;
        // The group is a one-hour local-time bucket; 23:xx gives "play_session_group_23_24".
        return "play_session_group_" + hour + "_" + (hour + 1);
    }

    #endregion
}
