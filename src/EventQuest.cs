/*
 * Builds a three-tier quest from a backend record keyed by string and checks whether it is active
 * against the backend's server time. The constructor copies each field from the record once. Only
 * isValid depends on the stored service afterwards.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

public class EventQuest
{
    public enum QuestType
    {
        KillQuest = 0,
        CollectQuest,
        RankQuest,
    }

    public int id;
    public string imageUrl;
    public QuestType type;
    // string, can be char id, relic id, stage id, depend on type
    public string targetId;
    // goals per tier
    public SecureInt[] goals;
    // rewards per tier
    public SecureString[] rewards;
    public SecureInt[] amounts;

    private long validityStart;
    public long validityEnd;

    public bool isValid
    {
        get
        {
            var time = DateTimeUtil.ToUnix(_service.ServerTime);
            // Both bounds are inclusive: with start 100 and end 200, times 100 and 200 count as
            // valid and 201 does not.
            return time >= validityStart && time <= validityEnd;
        }
    }

    /// <summary>
    /// The service is kept so that isValid reads the current server time on every access instead of
    /// a time fixed at construction.
    /// </summary>
    private IBackendService _service;

    public EventQuest(Dictionary<string, object> data, IBackendService service)
    {
        // Every key read here must be present in data, or the indexer throws and no quest is
        // built.
        id = Convert.ToInt32(data["id"]);
        imageUrl = (string)data["image_url"];
        // Stored integers map to QuestType in declaration order: 0 is KillQuest, 1 CollectQuest, 2
        // RankQuest.
        type = (QuestType)Convert.ToInt32(data["type"]);
        targetId = (string)data["target_id"];
        // Index 0 to 2 holds tier 1 to 3, and goals, rewards and amounts share the same index for
        // a given tier.
        goals = new[] {
            (SecureInt)Convert.ToInt32(data["goal_1"]),
            (SecureInt)Convert.ToInt32(data["goal_2"]),
            (SecureInt)Convert.ToInt32(data["goal_3"])
        };
        rewards = new[] {
            (SecureString)(string)data["reward_1"],
            (SecureString)(string)data["reward_2"],
            (SecureString)(string)data["reward_3"]
        };
        amounts = new[] {
            (SecureInt)Convert.ToInt32(data["amount_1"]),
            (SecureInt)Convert.ToInt32(data["amount_2"]),
            (SecureInt)Convert.ToInt32(data["amount_3"])
        };
        validityStart = System.Convert.ToInt64(data["validity_start"]);
        validityEnd = System.Convert.ToInt64(data["validity_end"]);
        _service = service;
    }
}
