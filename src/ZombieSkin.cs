/*
 * Builds zombie skins and almanac rewards from database rows and caches zombies and skins in
 * static tables keyed by id. These tables are filled either on first synchronous use or by
 * coroutines that spread row processing across frames. Skin lookups feed zombie spawning,
 * including a weighted random pick limited by the player's kill count. Coroutine results come back
 * through a single shared asyncResult slot that is cleared when read, so a caller must yield on
 * the coroutine and then read it once before starting another.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ZombieSkin
{
    public int id;
    public int zombieId;
    public string name;
    public string desc;
    public Vector3 position;
    public float scale;
    public int condition;
    public float weight;

    private string _animatorString;
    private string _iconString;

    public ZombieSkin(Dictionary<string, object> data)
    {
        this.id = (int)data["id"];
        this.zombieId = (int)data["zombie_id"];
        this.name = (string)data["name"];
        // desc holds what Localization.Get returned at construction, not the key.
        this.desc = Localization.Get((string)data["desc"]);
        this._animatorString = (string)data["animator"];
        float x = (float)System.Convert.ToDouble(data["x"]);
        float y = (float)System.Convert.ToDouble(data["y"]);
        this.position = new Vector3(x, y, 0);
        this.scale = (float)System.Convert.ToDouble(data["scale"]);
        this._iconString = (string)data["icon"];
        this.condition = (int)data["condition"];
        this.weight = (float)System.Convert.ToDouble(data["weight"]);
    }

    /// <summary>
    /// Both properties load their asset on every read; nothing is cached.
    /// </summary>
    public AnimatorOverrideController animator { get { return ResourceManager.Load<AnimatorOverrideController>(_animatorString); } }
	public Sprite icon { get { return ResourceManager.Load<Sprite>(_iconString); } }
}

public class AlmanacReward : System.IComparable<AlmanacReward>
{
    public const string PREFIX = "reward_almanac_";
    public int id;
    public int skinId;
    public string rewardId;
    public int reward;
    public int unlockId;
    public float progress;
    public bool unlockStatus;
    public string missionDesc;
    public float goal;

    public AlmanacReward(Dictionary<string, object> data)
    {
        this.id = (int)data["id"];
        this.skinId = (int)data["skin_id"];
        // rewardId joins the prefix and the id, so id 7 gives reward_almanac_7.
        this.rewardId = PREFIX + id.ToString();
        this.reward = (int)data["reward"];
        this.unlockId = (int)data["unlock_id"];
        this.progress = (float)System.Convert.ToDouble (data ["progress"]);
        this.unlockStatus = System.Convert.ToBoolean (data ["status"]);
        // The <value> placeholder in the localized mission text is replaced with the goal as
        // written in the row, so Kill <value> with goal 50 reads Kill 50.
        this.missionDesc = Localization.Get ((string)data ["mission_desc"]).Replace ("<value>", System.Convert.ToString (data ["goal"]));
        this.goal = (float)System.Convert.ToDouble (data ["goal"]);
    }

    /// <summary>
    /// Looks the reward up in RewardManager by id on each read, so it reflects the current claim
    /// state rather than the row.
    /// </summary>
    public bool notYetClaimed { get { return RewardManager.AlmanacRewards[id].CanGive(); } }

    /// <summary>
    /// Orders by goal ascending, which lets Min in GetSortedAlmanacRewardsCo pick the lowest-goal
    /// reward of each skin.
    /// </summary>
    public int CompareTo(AlmanacReward other)
    {
        if (other.goal > goal)
            return -1;
        else if (other.goal == goal)
            return 0;
        else
            return 1;
    }
}

public static class ZombieManager
{
    private static Dictionary<int, ZombieData> _zombieTable;
    private static Dictionary<int, List<ZombieSkin>> _zombieSkinTable;

    /// <summary>
    /// Filled synchronously on first use; an empty table counts as unloaded, so it is queried
    /// again.
    /// </summary>
    private static Dictionary<int, ZombieData> zombieTable { 
		get {
            if (_zombieTable == null || _zombieTable.Count == 0) {
				_zombieTable = new Dictionary<int, ZombieData>();
				List<Dictionary<string, object>> result = SQLite.ExecuteQuery("SELECT * FROM zombie");
				foreach (Dictionary<string, object> row in result) {
					ZombieData data = new ZombieData(row);
					_zombieTable.Add(data.id, data);
				}
			}
			return _zombieTable;
		} 
	}

    private static object _asyncResult = null;

    /// <summary>
    /// Reading returns the last coroutine result and clears it, so a second read gives null; every
    /// async loader writes this same slot.
    /// </summary>
    public static object asyncResult
    {
        get
        {
            object o = _asyncResult;
            _asyncResult = null;
            return o;
        }
    }

    /// <summary>
    /// Skins load before zombies, and only the zombie table is left in asyncResult afterwards
    /// because it is written last.
    /// </summary>
    private static System.Collections.IEnumerator InitializeCo()
    {
        yield return GetAllSkinAsync();
        yield return GetAllZombieAsync();
    }

    public static Coroutine Initialize()
    {
        return Coroutiner.StartCoroutineDelegate(InitializeCo());
    }

    public static GameObject GetZombie(int id, int skinId, Vector3 pos)
    {
        return zombieTable[id].GetZombie(pos, skinId);            
    }

    public static GameObject GetZombie(int id, Vector3 pos)
    {
        return zombieTable[id].GetZombie(pos, -1);
    }

    /// <summary>
    /// Waits for the query callback by polling result each frame, then adds one row per frame; an
    /// already filled table is passed to asyncResult at once.
    /// </summary>
    private static System.Collections.IEnumerator GetAllZombieCo()
    {
        if (_zombieTable == null || _zombieTable.Count == 0)
        {
            _zombieTable = new Dictionary<int, ZombieData> ();
            List<Dictionary<string, object>> result = null;
            SQLite.ExecuteQueryAsync("SELECT * FROM zombie", true, (List<Dictionary<string, object>> obj) =>
            {
                result = obj;
            });

            while (result == null)
                yield return null;
            foreach (Dictionary<string, object> row in result) {
                ZombieData data = new ZombieData(row);
                _zombieTable.Add(data.id, data);

                yield return null;
            }
        }

        _asyncResult = _zombieTable;
    }

    public static Coroutine GetAllZombieAsync()
    {
        return Coroutiner.StartCoroutineDelegate(GetAllZombieCo());
    }

    /// <summary>
    /// Counts skins across all zombies, loading the skin table synchronously if needed.
    /// </summary>
    public static int GetSkinCount()
    {
        Dictionary<int, List<ZombieSkin>> all = GetAllSkin ();
        int count = 0;
        foreach (KeyValuePair<int, List<ZombieSkin>> pair in all) {
            count += pair.Value.Count;
        }
        return count;
    }

    public static Dictionary<int, List<ZombieSkin>> GetAllSkin()
    {
        // Groups skins by zombieId, creating each list when the first skin for that zombie is
        // seen.
        if (_zombieSkinTable == null || _zombieSkinTable.Count == 0)
        {
            _zombieSkinTable = new Dictionary<int, List<ZombieSkin>>();
            List<Dictionary<string, object>> result = SQLite.ExecuteQuery("SELECT * FROM zombie_skin");
            foreach (Dictionary<string, object> row in result)
            {
                ZombieSkin data = new ZombieSkin(row);
                if (!_zombieSkinTable.ContainsKey(data.zombieId))
                    _zombieSkinTable.Add(data.zombieId, new List<ZombieSkin>());
                _zombieSkinTable[data.zombieId].Add(data);
            }
        }
        return _zombieSkinTable;
    }

    /// <summary>
    /// Uses the same grouping as GetAllSkin, but the query runs asynchronously and one row is
    /// processed per frame.
    /// </summary>
    private static System.Collections.IEnumerator GetAllSkinCo()
    {
        if (_zombieSkinTable == null || _zombieSkinTable.Count == 0)
        {
            _zombieSkinTable = new Dictionary<int, List<ZombieSkin>>();
            List<Dictionary<string, object>> result = null;
            SQLite.ExecuteQueryAsync("SELECT * FROM zombie_skin", true, delegate(List<Dictionary<string, object>> param) 
            {
                    result = param;
            });
            while (result == null)
                yield return null;
            foreach (Dictionary<string, object> row in result)
            {
                ZombieSkin data = new ZombieSkin(row);
                if (!_zombieSkinTable.ContainsKey(data.zombieId))
                    _zombieSkinTable.Add(data.zombieId, new List<ZombieSkin>());
                _zombieSkinTable[data.zombieId].Add(data);
                yield return null;
            }
        }

        _asyncResult = _zombieSkinTable;
    }

    public static Coroutine GetAllSkinAsync()
    {
        return Coroutiner.StartCoroutineDelegate(GetAllSkinCo());
    }

    /// <summary>
    /// Returns the matching skin, or the zombie's first skin when none of its skins has skin_id; a
    /// zombie id with no skins throws KeyNotFoundException.
    /// </summary>
    public static ZombieSkin GetSkin(int zombie_id, int skin_id)
    {
        List<ZombieSkin> zombie_skins = GetAllSkin()[zombie_id];
        foreach (ZombieSkin skin in zombie_skins)
        {
            if (skin.id == skin_id)
                return skin;
        }
        return zombie_skins[0];
    }

    /// <summary>
    /// Only skins whose condition is at or below the player's kill count for this zombie are
    /// candidates; a missing count is treated as 0.
    /// </summary>
    public static ZombieSkin GetSkin(int zombie_id)
    {
        List<ZombieSkin> zombie_skins = GetAllSkin()[zombie_id];
        int totalKill = 0;
        PlayerDataManager.Instance.totalRecord.killCount.TryGetValue(zombie_id, out totalKill);
        List<ZombieSkin> candidates = zombie_skins.FindAll(s => totalKill >= s.condition);
        float[] weights = new float[candidates.Count];
        // weights holds running totals: candidate weights 1 and 3 give 1 and 4, so a draw in [0,
        // 4) picks the first skin when it is below 1, a 25% chance.
        for (int i = 0; i < candidates.Count; i++) {
            if (i == 0) {
                weights [i] = candidates [i].weight;
            } else {
                weights [i] = weights [i - 1] + candidates [i].weight;
            }
        }
        // The float Range can return its maximum, which matches no weight, so the final return
        // takes the last candidate.
        float rand = UnityEngine.Random.Range (0f, weights [weights.Length - 1]);
        for (int i = 0; i < weights.Length; i++) {
            if (rand < weights [i])
                return new List<ZombieSkin> (candidates) [i];
        }
        return candidates[candidates.Count - 1];
    }

    /// <summary>
    /// Scans every zombie's skins and returns null when no skin has that id.
    /// </summary>
    public static ZombieSkin GetSkinBySkinId(int skinId)
    {
        Dictionary<int, List<ZombieSkin>> all = GetAllSkin();
        foreach (List<ZombieSkin> zombie_skins in all.Values)
        {
            foreach (ZombieSkin skin in zombie_skins)
            {
                if (skin.id == skinId)
                    return skin;
            }
        }
        return null;
    }

    public static List<AlmanacReward> GetAlmanacRewards()
    {
        List<Dictionary<string, object>> result = SQLite.ExecuteQuery("SELECT * FROM almanac_reward_with_unlockables");
        List<AlmanacReward> list = new List<AlmanacReward>();
        foreach (Dictionary<string, object> row in result)
        {
            list.Add(new AlmanacReward(row));
        }

        return list;
    }

    public static AlmanacReward GetAlmanacRewardByUnlockId(int id)
    {
        // The unlock id is passed as a query parameter; only the first matching row is used, or
        // null is returned when none match.
        List<Dictionary<string, object>> result = SQLite.ExecuteQuery("SELECT * FROM almanac_reward_with_unlockables WHERE unlock_id = ?", true, id);
        if (result != null && result.Count > 0)
        {
            return new AlmanacReward(result[0]);
        }

        return null;
    }

    private static System.Collections.IEnumerator GetSortedAlmanacRewardsCo()
    {
        List<Dictionary<string, object>> result = null;
        SQLite.ExecuteQueryAsync("SELECT * FROM almanac_reward_with_unlockables", true, 
		                         delegate(List<Dictionary<string, object>> param) {
				result = param;
			});
        while (result == null) yield return null;

        // Keeps the rewards RewardManager can still give, groups them by skin and takes each
        // group's lowest goal; the query is deferred, so it actually runs in the foreach below.
        IEnumerable<AlmanacReward> groupedResult = result
                .Where(row => RewardManager.AlmanacRewards[(int)row["id"]].CanGive())
                .GroupBy(row => (int)row["skin_id"])
                .Select(group =>
            {
                return group.Min(row => new AlmanacReward(row));
            });
        yield return null;

        Dictionary<int, AlmanacReward> dict = new Dictionary<int, AlmanacReward>();
        foreach(AlmanacReward al in groupedResult)
        {
            // The dictionary is keyed by skin id, with one entry per skin that has an unclaimed
            // reward.
            dict.Add(al.skinId, al);
            yield return null;
        }
        _asyncResult = dict;
    }

    public static Coroutine GetSortedAlmanacRewardsAsync()
    {
        return Coroutiner.StartCoroutineDelegate(GetSortedAlmanacRewardsCo());
    }

    public static bool ClaimReward(AlmanacReward ar)
    {
        // Only rewards whose row status is true are passed to RewardManager; the others return
        // false without a call.
        if (ar.unlockStatus)
            return RewardManager.AlmanacRewards[ar.id].Give();
        return false;
            
    }
}
