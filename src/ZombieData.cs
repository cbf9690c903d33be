/*
 * Holds a zombie row's id, name and prefab path. GetZombie spawns the prefab, links the Zombie
 * component back to this data and gives it a skin: the one asked for, or a weighted random pick
 * when skinId is negative.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieData
{
    public int id;
    public string name;
    private string _prefabString;

    public ZombieData(Dictionary<string, object> data)
    {
        this.id = (int)data["id"];
        this.name = (string)data["name"];
        this._prefabString = (string)data["prefab"];
    }

    public GameObject prefab { get { return ResourceManager.Load<GameObject>(_prefabString); } }

    public GameObject GetZombie(Vector3 pos, int skinId = -1)
    {
        GameObject gm = (GameObject)prefab.Spawn(pos);
        Zombie zombie = gm.GetComponent<Zombie>();         
        zombie.data = this;
        zombie.skin = skinId >= 0 ? ZombieManager.GetSkin(id, skinId) : ZombieManager.GetSkin(id); 

        return gm;
    }

    public GameObject GetZombie()
    {
        return GetZombie(Vector3.zero);
    }
}
