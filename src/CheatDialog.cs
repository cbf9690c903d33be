/*
 * Provides debug buttons that edit saved player data directly. They cover character levels and
 * upgrade resets for ids 0, 1 and 2, store balance removal for ids 1 and 2, and currency and
 * blessing grants. They also replace the relic inventory and unlock stages. While enabled, the
 * dialog registers with UIController as a back-button responder and sends back presses to the hub
 * menu, and the level labels are redrawn after each level change or reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CheatDialog : MonoBehaviour, IBackButtonResponder
{
    public UILabel spartanLvl;
    public UILabel archerLvl;
    public UILabel oracleLvl;

    public GameObject responderObject
    {
        get
        {
            return gameObject;
        }
    }

    /// <summary>
    /// Depth required by IBackButtonResponder; this class never reads it.
    /// </summary>
    public int depth { get; set; }

    void OnEnable()
    {
        TopPanel.title = "Cheat";
        UpdateLabel();
        UIController.Instance.RegisterResponder(this);
    }

    void OnDisable()
    {
        UIController.Instance.RemoveResponder(this);
    }

    public void RespondToBackButton()
    {
        ApplicationController.Instance.GoToMenu("MenuHub");
    }

    void UpdateLabel()
    {
        // Stored levels start at 0, so 1 is added for display.
        spartanLvl.text = (PlayerDataManager.Instance.GetCharLevel(0) + 1).ToString();
        archerLvl.text = (PlayerDataManager.Instance.GetCharLevel(1) + 1).ToString();
        oracleLvl.text = (PlayerDataManager.Instance.GetCharLevel(2) + 1).ToString();
    }

    //Character
    public void AddSpartan()
    {
        int id = PlayerDataManager.Instance.GetCharLevel(0);
        // Raises the level by one but caps it at the last index of levelData. With 10 entries, for
        // example, level 9 stays 9.
        id = Mathf.Min(id + 1, CharacterManager.levelData.Count - 1);
        PlayerDataManager.Instance.SaveCharLevel(0, id);
        UpdateLabel();
    }

    public void ResetSpartan()
    {
        // Zeroes upgrade ids 0 to 3, then saves level 0 through the three-argument SaveCharLevel.
        PlayerDataManager.Instance.SaveUpgradeLevel(0, 0, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(0, 1, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(0, 2, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(0, 3, 0);
        PlayerDataManager.Instance.SaveCharLevel(0, 0, 0);

        UpdateLabel();
    }

    public void AddArcher()
    {
        int id = PlayerDataManager.Instance.GetCharLevel(1);
        id = Mathf.Min(id + 1, CharacterManager.levelData.Count - 1);
        PlayerDataManager.Instance.SaveCharLevel(1, id);
        UpdateLabel();
    }

    public void ResetArcher()
    {
        PlayerDataManager.Instance.SaveUpgradeLevel(1, 0, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(1, 1, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(1, 2, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(1, 3, 0);
        PlayerDataManager.Instance.SaveCharLevel(1, 0, 0);
        UpdateLabel();
    }

    public void DeleteArcher()
    {
        // Sets the store balance of this character's item to 0.
        Store.Replace(CharacterManager.GetCharacter(1).storeId, 0);
    }

    public void AddOracle()
    {
        int id = PlayerDataManager.Instance.GetCharLevel(2);
        id = Mathf.Min(id + 1, CharacterManager.levelData.Count - 1);
        PlayerDataManager.Instance.SaveCharLevel(2, id);
        UpdateLabel();
    }

    public void ResetOracle()
    {
        PlayerDataManager.Instance.SaveUpgradeLevel(2, 0, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(2, 1, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(2, 2, 0);
        PlayerDataManager.Instance.SaveUpgradeLevel(2, 3, 0);
        PlayerDataManager.Instance.SaveCharLevel(2, 0, 0);
        UpdateLabel();
    }

    public void DeleteOracle()
    {
        Store.Replace(CharacterManager.GetCharacter(2).storeId, 0);
    }

    //Global
    public void InstantRich()
    {
        // Adds fixed amounts of coins, gems and the three blessings; InstantPoor takes away the
        // same amounts.
        Store.AddCoin(100000);
        Store.AddGem(1000);

        Store.Give(BlessingType.blessing_zeus.ToString(), 10);
        Store.Give(BlessingType.blessing_poseidon.ToString(), 10);
        Store.Give(BlessingType.blessing_hades.ToString(), 10);
    }

    public void InstantPoor()
    {
        Store.AddCoin(-100000);
        Store.AddGem(-1000);

        Store.Take(BlessingType.blessing_zeus.ToString(), 10);
        Store.Take(BlessingType.blessing_poseidon.ToString(), 10);
        Store.Take(BlessingType.blessing_hades.ToString(), 10);
    }

    public void ResetRecord()
    {
        PlayerDataManager.Instance.ResetRecord();
    }

    //Chest
    public void GiveRelic1()
    {
        GiveRelic(1);
    }

    public void GiveRelic2()
    {
        GiveRelic(2);
    }

    public void GiveRelic3()
    {
        GiveRelic(3);
    }

    public void GiveRelic4()
    {
        GiveRelic(4);
    }

    public void GiveRelic5()
    {
        GiveRelic(5);
    }

    public void GiveRelic(int star)
    {
        //Clear
        List<int> deleteId = new List<int>();
        // Ids are copied into a list first, so removal does not modify the collection being
        // enumerated.
        foreach (RelicInventorySlot data in PlayerDataManager.Instance.GetAllRelicSlot())
        {
            deleteId.Add(data.inventoryId);
        }
        foreach (int id in deleteId)
        {
            RelicManager.Remove(id);
        }

        //Generate
        foreach (RelicData data in RelicManager.GetAllRelics().Values)
        {
            // After the clear, the inventory holds exactly one relic of every kind, all at the
            // given star count.
            RelicManager.Add(data, star);
        }
    }

    //Map
    public void UnlockAllStage()
    {
        // Calls UnlockNext on every stage of every world. Worlds whose stage map is null are
        // skipped.
        Dictionary<int, World> all = StageManager.GetAllWorld();
        foreach (World w in all.Values)
        {
            Dictionary<int, Stage> stages = StageManager.GetStages(w);
            if (stages != null)
            {
                foreach (Stage s in stages.Values)
                {
                    StageManager.UnlockNext(s);
                }
            }
        }
    }
}
