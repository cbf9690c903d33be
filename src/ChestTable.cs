/*
 * Builds a weighted drop table from rows of chest_id, relic_id and weight, and picks a relic id at
 * random in proportion to those weights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChestTable
{
    public readonly int chestId;
    private readonly List<RowContent> _table;
    private readonly float _totalWeight;

    public ChestTable(List<Dictionary<string,object>> data)
    {
        _table = new List<RowContent>();
        foreach (var row in data)
        {
            RowContent content = new RowContent(row);
            // This is overwritten for each row, so it ends up holding the last row's chest id.
            chestId = content.chestId;
            _table.Add(content);
            _totalWeight += content.weight;
        }
    }

    public int GetRandom()
    {
        // Draws from [0, total*10) and folds the result back into [0, total) with the modulo.
        // Example: weights 1 and 3 give a total of 4. A draw of 25.2 becomes 1.2, passes the first
        // bound of 1 and lands under 4, so it returns the second row's relic.
        var ran = UnityEngine.Random.Range(0, _totalWeight * 10) % _totalWeight;
        float runningWeight = 0;

        foreach (var content in _table)
        {
            runningWeight += content.weight;
            if (ran < runningWeight)
            {
                return content.relicId;
            }
        }

        // Reached only if no bound is crossed, for example when all weights are zero. An empty
        // table throws here.
        return _table[0].relicId;
    }

    private class RowContent
    {
        public int chestId;
        public int relicId;
        public float weight;

        public RowContent(Dictionary<string, object> row)
        {
            // Convert.ToInt32 accepts any convertible boxed numeric, unlike the direct unboxing
            // casts used in ChestData.
            chestId = Convert.ToInt32(row["chest_id"]);
            relicId = Convert.ToInt32(row["relic_id"]);
            weight = (float)Convert.ToDouble(row["weight"]);
        }
    }
}
