/*
 * Holds one chest row built from a string-keyed dictionary: ids, localized name and description,
 * price, five drop weights, and resource keys for its icon and opening effect. Those resources are
 * loaded on each property read.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestData
{
    public int id;
    public SecureString storeId;

    public string name;
    public string desc;


    private string _iconString;
    private string _openChestEffectString;

    public SecureString priceType;
    public SecureInt price;
    public float[] weights;

    /// <summary>
    /// Each key must be present and hold the cast type. A missing key throws KeyNotFoundException,
    /// and a boxed value of another type throws InvalidCastException.
    /// </summary>
    public ChestData(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        storeId = (string)data["store_id"];

        name = Localization.Get((string)data["name"]);
        desc = Localization.Get((string)data["desc"]);

        _iconString = (string)data["icon"];
        _openChestEffectString = (string)data["open_chest_effect"];

        priceType = (string)data["price_type"];
        price = (int)data["price"];
        // The weights are unboxed as ints and widened to float. The array always has exactly five
        // entries.
        weights = new float[] {
            (int)data["weight_1"], (int)data["weight_2"],
            (int)data["weight_3"], (int)data["weight_4"], (int)data["weight_5"]
        };
    }

    public string iconString { get { return _iconString; } }
    /// <summary>
    /// Loads through ResourceManager on every access instead of caching the sprite.
    /// </summary>
    public Sprite icon { get { return ResourceManager.Load<Sprite>(_iconString); } }
    public GameObject openChestEffect { get { return ResourceManager.Load<GameObject>(_openChestEffectString); } }
}
