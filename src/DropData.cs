/*
 * Drop table asset that rolls either each entry on its own chance or a single entry by weight, as
 * chosen by exclusive in GetDrop.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropData : ScriptableObject
{
    public List<RandomElement> dropList;
    public float totalWeight;
    public bool exclusive;

    public List<RandomElement> GetInclusive()
    {
        List<RandomElement> r = new List<RandomElement>();
        for (int i = 0; i < dropList.Count; i++)
        {
            RandomElement re = dropList[i];
            if (Random.value < re.chance)
                r.Add(re);
        }
        return r;
    }

    public RandomElement GetExclusive()
    {
        // The roll lands in [0, totalWeight) and is matched against running weight sums: with
        // weights 1 and 3, totalWeight 4 and a roll of 2.5, the sum passes 1 and stops at 4,
        // picking the second entry. A totalWeight above the weight sum lets high rolls return
        // null, which GetDrop still puts in its list.
        float rand = Random.Range(0, totalWeight * 10) % totalWeight;
        float weight = 0;
        for (int i = 0; i < dropList.Count; i++)
        {
            RandomElement re = dropList[i];
            weight += re.weight;
            if (rand < weight)
            {
                return re;
            }
        }
        return null;
    }

    public List<RandomElement> GetDrop()
    {
        if (exclusive)
        {
            List<RandomElement> r = new List<RandomElement>();
            r.Add(GetExclusive());
            return r;
        }
        else
            return GetInclusive();
    }
}
