/*
 * Fills a loot summary screen from the collected items in RecordMonitor.record each time the
 * object is enabled. The gem total goes to a label. Every other item gets an icon placed in a
 * numbered slot of the grid. Icons created by the previous showing are recycled first, so the
 * slots are rebuilt from scratch.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdditionalLoot : MonoBehaviour
{
    public UILabel gemLabel;
    public Transform grid;
    public GameObject template;
    public GameObject sprite2dTemplate;

    private List<GameObject> itemList;

    private void OnEnable()
    {
        // Clearing before building keeps repeated enables from stacking a second set of icons on
        // top of the first.
        ClearDisplay();
        DisplayLoot();
    }

    private GameObject CreateIcon(int index, string storeId)
    {
        var item = Store.Get(storeId);
        // Slots are found by a two-digit name, so index 3 looks up the child "03".
        var parent = grid.Find(index.ToString("00"));
        return UIUtil.GenerateIcon(item, parent, template, sprite2dTemplate);
    }

    private void DisplayLoot()
    {
        // Reset first, so the label reads 0 when no gem entry is present this time.
        gemLabel.text = "0";

        // Get data
        var index = 0;
        itemList = new List<GameObject>();
        foreach (var iter in RecordMonitor.record.collectedItems)
        {
            // Chest entries get one icon per unit, with the count label hidden. A value of 3 gives
            // three separate chest icons in consecutive slots.
            if (iter.Key.Equals(RelicManager.chests[0].storeId) || iter.Key.Equals(RelicManager.chests[1].storeId) || iter.Key.Equals(RelicManager.chests[2].storeId))
            {
                for (var i = (int)iter.Value - 1; i >= 0; i--)
                {
                    var displayItem = CreateIcon(index, iter.Key);
                    NGUITools.SetActive(displayItem.transform.GetChild(0).gameObject, false);
                    NGUITools.SetActive(displayItem, true);
                    itemList.Add(displayItem);

                    index++;
                }
            }
            else if (iter.Key.Equals("currency_gem"))
            {
                // Gems take no slot and do not advance index. They only set the label, so 12345
                // shows as "12,345".
                gemLabel.text = ((int)iter.Value).ToString("#,0");
            }
            else
            {
                var displayItem = CreateIcon(index, iter.Key);
                // For ordinary items, the first child holds the count label.
                displayItem.transform.GetChild(0).GetComponent<UILabel>().text = iter.Value.ToString();
                NGUITools.SetActive(displayItem, true);
                itemList.Add(displayItem);

                index++;
            }
        }
    }

    private void ClearDisplay()
    {
        if (itemList != null)
        {
            foreach (var go in itemList)
            {
                go.Recycle();
            }
            itemList.Clear();
        }
    }
}
