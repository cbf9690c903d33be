/*
 * Holds one fuse cost row for a star level. The dictionary values must be boxed ints under these
 * exact keys.
 */
using System.Collections.Generic;

public class FuseCost
{
    public int star;
    public int expValue;
    public int expReq;
    public int cost;
    public int costPromote;

    public FuseCost(Dictionary<string, object> data)
    {
        star = (int) data["star"];
        expValue = (int) data["exp_value"];
        expReq = (int) data["exp_req"];
        cost = (int) data["cost"];
        costPromote = (int) data["cost_promote"];
    }
}
