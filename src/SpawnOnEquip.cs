/*
 * Spawns one instance of each prefab on equip and recycles those instances on unequip.
 */
using UnityEngine;

public class SpawnOnEquip : IItemFunctionEquip, IItemFunctionUnequip, IEquippable  {
    public GameObject[] objToSpawn;
    private GameObject[] spawnedObj;

    public void OnEquip(DefaultBehavior user)
    {
        // A fresh array replaces any earlier one, so objects from an earlier equip that had no
        // unequip are no longer tracked.
        spawnedObj = new GameObject[objToSpawn.Length];
        for (int i = 0; i < objToSpawn.Length; i++)
        {
            spawnedObj[i] = objToSpawn[i].Spawn();
        }
    }

    public void OnUnequip(DefaultBehavior user)
    {
        if (spawnedObj != null)
        {
            foreach (GameObject obj in spawnedObj)
            {
                obj.Recycle();
            }
            // Clearing the array makes a second unequip do nothing.
            spawnedObj = null;
        }
    }
}
