/*
 * Holds one world's settings from a string-keyed dictionary, keeping three sprite keys and loading
 * each sprite through ResourceManager whenever its property is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class World
{
    public int id;
    public string name;
    private string _iconString;
    private string _iconWideString;
    private string _iconBossString;
    public StageType type;

    /// <summary>
    /// Casts are exact, so a missing key or a value boxed as another type throws.
    /// </summary>
    public World(Dictionary<string, object> data)
    {
        id = (int)data["id"];
        name = (string)data["name"];
        _iconString = (string)data["icon"];
        _iconWideString = (string)data["icon_wide"];
        _iconBossString = (string)data["icon_boss"];
        type = (StageType)(int)data["type"];
    }

    public Sprite icon
    {
        get
        {
            return ResourceManager.Load<Sprite>(_iconString);
        }
    }

    public Sprite iconWide
    {
        get
        {
            return ResourceManager.Load<Sprite>(_iconWideString);
        }
    }

    public Sprite iconBoss
    {
        get
        {
            return ResourceManager.Load<Sprite>(_iconBossString);
        }
    }
}
