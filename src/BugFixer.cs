/*
 * One-time repair run through Fix. If a secure-pref flag is unset, it grants the contents of one
 * bundle to players who own it, scaled by purchase count, plus one chest. It then sets the flag so
 * the repair never repeats.
 */
using UnityEngine;
using BW;
using System.Collections.Generic;

public static class BugFixer {

    private const string STARTERPACK_GIVEN = "starterpack_given";
    
    // Solve when player buy starter pack when prior from 4.0.0 update
    // and it doesn't give the intended contents as advertised
    // This shall be run on start.
    static void GiveStarterPackContent() {
        
        // The flag is set below whether or not anything was granted, so players without a purchase
        // are checked only once.
        if ((int)SecurePrefs.GetInt(STARTERPACK_GIVEN, 0) == 0) {
            
            BundlePack pack = Store.GetBundle(6);
            int purchaseCount = Store.GetBalance(pack.storeId);
            
            // The icon cache is cleared even when the player owns no pack.
            ImageLoader.ClearCache(pack.icon);
            
            if (purchaseCount > 0) {
                // query for bundle content
                List<Dictionary<string, object>> contents = SQLite.ExecuteQuery(
                    "SELECT * FROM bundle_content WHERE bundle_id = ?",
                    true,
                    (int)pack.value
                );
    
                // give contents
                foreach (var content in contents) {
                    string storeId = (string)content["store_id"];
                    int amount = (int)content["amount"];
    
                    // Relic rows go through RelicManager once per purchase with the row's amount.
                    // Other rows go through Store.Give with the amount multiplied, so amount 5 and
                    // 2 purchases give 10.
                    if (storeId.Contains("relic_")) {
                        for (int j = 0; j < purchaseCount; j++) {
                            RelicManager.Add(RelicManager.GetRelicByStoreId(storeId), amount, true);
                        }
                    } else {
                        Store.Give(storeId, amount * purchaseCount, true);
                    }
                }
    
                // bonus item: normal chest
                Store.Give((string)RelicManager.chests[0].storeId, 1, true);

                // fix stash notification icon
                UIController.Instance.CheckAvailableStash();
                
                UIController.Instance.ShowMessage("Starter Packs Restored", string.Format("Sorry for the inconvenience.\nYour purchase has been restored plus bonus:\n1 {0}", "Normal Chest"));
            }

            SecurePrefs.SetInt(STARTERPACK_GIVEN, 1);
        }
    }
    
    public static void Fix() {        
        GiveStarterPackContent();
    }
}
