/*
 * Lists the player's balances of the three chest types at indexes 0 to 2 of RelicManager.chests,
 * showing each open button only while its balance is positive. Opening a chest hands off to
 * RelicManager, and once the opening overlay is destroyed, the counts and the stash notice are
 * refreshed. Closing the dialog rechecks the new-relic notice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChestStashDialog : BaseMenu
{
    public UILabel normalLabel;
    public GameObject normalBtn;

    public UILabel pandoraLabel;
    public GameObject pandoraBtn;

    public UILabel titanLabel;
    public GameObject titanBtn;

    protected override IEnumerator LoadMenu()
    {
        UpdateDialog();

        yield return StartCoroutine(base.LoadMenu());
    }

    void OnDestroy()
    {
        UIController.Instance.CheckAvailableNewRelic();
    }

    void UpdateDialog()
    {
        int normal = Store.GetBalance(RelicManager.chests[0].storeId);
        int pandora = Store.GetBalance(RelicManager.chests[1].storeId);
        int titan = Store.GetBalance(RelicManager.chests[2].storeId);

        normalLabel.text = normal.ToString();
        NGUITools.SetActive(normalBtn, normal > 0);

        pandoraLabel.text = pandora.ToString();
        NGUITools.SetActive(pandoraBtn, pandora > 0);

        titanLabel.text = titan.ToString();
        NGUITools.SetActive(titanBtn, titan > 0);
    }

    void OpenChest(int chestID)
    {
        int count = Store.GetBalance(RelicManager.chests[chestID].storeId);
        // A zero count and a full inventory both lead to the relic-full message.
        if (count > 0 && !RelicManager.isInventoryFull)
        {
            RelicManager.Open(RelicManager.chests[chestID], true);

            // The overlay is looked up right after Open. If none is found, the counts and stash
            // notice are not refreshed.
            OpenChestOverlay overlay = UIController.Instance.GetComponentInChildren<OpenChestOverlay>();
            if (overlay != null)
            {
                ObjectNotifier n = overlay.gameObject.AddComponent<ObjectNotifier>();
                n.onDestroyDelegate = delegate()
                {
                    UpdateDialog();
                    UIController.Instance.CheckAvailableStash();
                };
            }
        }
        else
        {
            UIController.Instance.ShowMessage(Localization.Get("dialog.title.RelicFull"), Localization.Get("dialog.message.RelicFull"));
        }
    }

    public void OpenNormal()
    {
        OpenChest(0);
    }

    public void OpenPandora()
    {
        OpenChest(1);
    }

    public void OpenTitan()
    {
        OpenChest(2);
    }
}
