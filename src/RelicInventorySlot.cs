/*
 * Holds one owned relic's inventory id, relic id, star and xp, read from a dictionary. hasSeen is
 * not read from the data and stays false unless it is assigned later.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelicInventorySlot
{
    public int inventoryId;
    public int relicId;
    public int star;
    public int xp;
    public bool hasSeen;

    public RelicInventorySlot() { }
    public RelicInventorySlot(Dictionary<string, object> data)
    {
        inventoryId = (int)data["id"];
        relicId = (int)data["relic_id"];
        star = (int)data["star"];
        xp = (int)data["xp"];
    }
}
