/*
 * Wave tables are assets that list WaveData entries, and each entry can be limited to a range of
 * GetWave call counts. GetWave either draws at random among the eligible entries or steps through
 * them in order, and ResetCounter restarts the count. A WaveData marked non-duplicable tracks the
 * objects spawned from it and is not eligible again until all of them are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WaveData
{
    public bool canDuplicate = false;
    public List<ZombieSkinPair> spawnList = new List<ZombieSkinPair>();
    private List<GameObject> spawnedList = new List<GameObject>();

    public WaveData()
    {
        spawnList = new List<ZombieSkinPair>();
    }

    public WaveData(JSONObject json)
    {
        canDuplicate = json["canDuplicate"].b;
        spawnList = new List<ZombieSkinPair>();

        foreach (JSONObject pair in json["spawnList"].list) {
            spawnList.Add(new ZombieSkinPair {
                zombieId = (int)pair["zombieId"].f,
                skinId = (int)pair["skinId"].f
            });
        }
    }

    public WaveData(string jsonString) : this(new JSONObject(jsonString)) {}

    /// <summary>
    /// Unity's != null is false for destroyed objects, so a non-duplicable wave becomes available
    /// once every registered object is gone, and its list is then cleared.
    /// </summary>
    public bool CanSpawn {
        get {
            if (canDuplicate) {
                spawnedList.Clear ();
                return true;
            }
            if (spawnedList == null || spawnedList.Count == 0){
                return true;
            }
            foreach (GameObject go in spawnedList) {
                if (go != null) {
                    return false;
                }
            }
            spawnedList.Clear();
            return true;
        }
    }

    public void RegisterSpawnedObject(GameObject go)
    {
        if (!canDuplicate) {
            spawnedList.Add (go);
        }
    }
}

[Serializable]
public class WaveDataContainer
{
    public WaveData waveData;
    /// <summary>
    /// A value of -1 means no bound; otherwise both bounds are inclusive against the call count, so
    /// min 3 and max 5 allow the third to fifth calls.
    /// </summary>
    public int min = -1;
    public int max = -1;
}

public class WaveList : ScriptableObject
{
    public WaveDataContainer[] waveDatas;
    public bool randomized = true;

    private int counter = 0;

    public WaveData GetWave()
    {
        if (randomized) {
            // The count rises before filtering, so the first call is compared as 1.
            counter++;
            List<int> candidates = new List<int>();
            for (int i = 0; i < waveDatas.Length; i++) {
                if (waveDatas [i].min < 0 || waveDatas [i].min <= counter) {
                    if (waveDatas [i].max < 0 || waveDatas [i].max >= counter) {
                        if (waveDatas [i].waveData.CanSpawn) {
                            candidates.Add(i);
                        }
                    }
                }
            }
            // Random.Range with int arguments excludes the upper bound, so every candidate index
            // can be drawn; an empty candidate list yields no wave.
            if (candidates.Count == 0) {
                return null;
            }
            int id = candidates [UnityEngine.Random.Range (0, candidates.Count)];
            return waveDatas [id].waveData;
        } else {
            // Sequential mode reads the count before incrementing it, cycling 0, 1, 2, 0 with
            // three entries.
            int id = counter % waveDatas.Length;
            counter++;
            return waveDatas [id].waveData;
        }
    }

    public void ResetCounter()
    {
        counter = 0;
    }
}
