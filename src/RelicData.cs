/*
 * Holds one relic row and resolves per-star assets and text by appending the star number to the
 * stored keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class RelicData
{
    public const string PREFIX = "relic_";
    public int id;
    public string storeId;
    public string name;
    public string description;
    private string _iconString;
    private string _relicString;

    public RelicData(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        // Derived from the id: id 7 gives relic_7.
        storeId = PREFIX + id;

        name = Localization.Get((string)data["name"]);
        description = (string)data["description"];

        _iconString = (string)data["icon"];
        _relicString = (string)data["relic"];
    }

    public string iconString { get { return _iconString; } }
    public Sprite icon { get { return ResourceManager.Load<Sprite>(_iconString); } }

    /// <summary>
    /// With a relic key of sword and star 2, this loads the resource sword2.
    /// </summary>
    public BasicRelic GetRelic(int star = 1)
    {
        return ResourceManager.Load<BasicRelic>(_relicString + star);
    }

    public string GetDescription(int star)
    {
        // description holds a raw key. For star 3 the lookup key becomes that key followed by .3.
        return Localization.Get(description + '.' + star);
    }
}
