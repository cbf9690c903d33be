/*
 * Builds one fortune-wheel reward from a dictionary of parsed values. The keys are read by name
 * and numbers pass through Convert, so any boxed numeric type is accepted. The reward id is
 * derived from the numeric id.
 */
using System;
using System.Collections.Generic;

public class FortuneWheelResult
{
    public const string PREFIX = "reward_fortune_";
    public int id;
    public string name;
    public SecureString storeId;
    public float iconScale;
    public float iconOffsetX;
    public float iconOffsetY;
    public SecureInt count;
    public float weight;
    public string rewardId;

    public FortuneWheelResult(Dictionary<string, object> data)
    {
        // Indexing a missing key throws, and so does casting a non-string value to string. A
        // partial result is never produced.
        this.id = Convert.ToInt32(data["id"]);
        this.name = (string) data["name"];
        this.storeId = (SecureString) ((string) data["store_id"]);
        this.iconScale = (float) Convert.ToDouble(data["icon_scale"]);
        this.iconOffsetX = (float) Convert.ToDouble(data["icon_offset_x"]);
        this.iconOffsetY = (float) Convert.ToDouble(data["icon_offset_y"]);
        this.count = (SecureInt) Convert.ToInt32(data["count"]);
        this.weight = (float) Convert.ToDouble(data["weight"]);
        // For example, an id of 7 gives "reward_fortune_7".
        this.rewardId = PREFIX + this.id;
    }
}
