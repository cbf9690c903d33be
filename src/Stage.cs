/*
 * Holds one stage's settings, read from a string-keyed dictionary whose values must already be
 * boxed ints and strings. Icon and reward keys stay as strings and are loaded through
 * ResourceManager each time their property is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stage
{
    public int id;
    public int worldId;
    public string name;
    private string _iconString;
    public int cost;
    public int exp;
    public int coin;
    private string _rewardString;
    public int reqLevel;
    public int reqChar;
    public StageType type;

    public int[] stars;
    public List<int> branches;

    /// <summary>
    /// Each cast is exact, so a missing key throws KeyNotFoundException and a value boxed as
    /// another type, such as a long, throws InvalidCastException.
    /// </summary>
    public Stage(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        worldId = (int)data["world_id"];
        name = (string)data["name"];
        _iconString = (string)data["icon"];
        cost = (int)data["cost"];
        exp = (int)data["exp"];
        coin = (int)data["coin"];
        _rewardString = (string)data["add_reward"];
        reqLevel = (int)data["req_level"];
        reqChar = (int)data["req_char"];
        type = (StageType)(int)data["type"];
        // stars holds star_1 to star_3 in order; branches holds branch_0 to branch_2.
        stars = new int[] { (int)data["star_1"], (int)data["star_2"], (int)data["star_3"] };
        branches = new List<int>() { (int)data["branch_0"], (int)data["branch_1"], (int)data["branch_2"] };
    }

    public Sprite icon
    {
        get
        {
            return ResourceManager.Load<Sprite>(_iconString);
        }
    }

    public DropData reward
    {
        get
        {
            return ResourceManager.Load<DropData>(_rewardString);
        }
    }
}
