/*
 * Holds relic and chest data in static lists loaded lazily from SQLite, or ahead of time by the
 * Initialize coroutine, and routes inventory, equip and seen-state changes through
 * PlayerDataManager. BuyChest runs a NonStoreRequest whose success callback gives the chest to
 * Store and calls Open. Open draws a relic from the normal or special table for that chest id,
 * rolls its star from the chest weights, adds it with Add and takes the chest back. Fuse and
 * Promote consume material slots through Remove, which unequips them first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class RelicManager
{
    /// <summary>
    /// Static caches where null means not loaded yet; each lazy getter and InitializeCo fills only
    /// the ones still null.
    /// </summary>
    private static List<ChestData> _chests = null;
    private static List<ChestTable> _chestTables = null;
    private static List<ChestTable> _specialTables = null;
    private static Dictionary<int, RelicData> relics = null;
    private static List<FuseCost> _fuseCosts = null;

    #region Table
    /// <summary>
    /// Read on every GetRandomRelic draw. Reading it loads specialTables first, and it is true only
    /// when that list is non-empty and a valid SpecialRelicTable promotion exists.
    /// </summary>
    public static bool useSpecialTable
    {
        get
        {
            // Special tables count when chest_table has rows; a chest the backend has no table
            // for draws from its normal table.
            if (specialTables == null || specialTables.Count == 0) return false;

            var backendService = ApplicationController.Instance.GetBackendService();

            foreach (var promo in backendService.GetPromotions())
            {
                if (promo.type == Promotion.PromoType.SpecialRelicTable && promo.isValid)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Loads every chest row once, in query order; BuyChest and GetPromoPrice index this list by
    /// chest id, so a row's position is what a chest id selects.
    /// </summary>
    public static List<ChestData> chests
    {
        get
        {
            if (_chests == null)
            {
                _chests = new List<ChestData>();
                var result = SQLite.ExecuteQuery("SELECT * FROM chest");

                foreach (var row in result)
                {
                    _chests.Add(new ChestData(row));
                }
            }

            return _chests;
        }
    }

    public static List<ChestTable> chestTables
    {
        get
        {
            if (_chestTables == null)
            {
                _chestTables = new List<ChestTable>();

                // GROUP BY yields each distinct chest_id once, and each id then gets its own
                // query, so one ChestTable holds all rows of one chest; GetRandomRelic indexes the
                // result by chest id.
                var ids = SQLite.ExecuteQuery("SELECT chest_id FROM chest_table GROUP BY chest_id");

                foreach (var id in ids)
                {
                    var result = SQLite.ExecuteQuery("SELECT * FROM chest_table WHERE chest_id = ?", true, (int)id["chest_id"]);
                    _chestTables.Add(new ChestTable(result));
                }
            }

            return _chestTables;
        }
    }

    public static List<ChestTable> specialTables
    {
        get
        {
            // Built on first read and never reset in this class, so the backend is asked for
            // tables only that once.
            if (_specialTables == null)
            {
                var backendService = ApplicationController.Instance.GetBackendService();

                _specialTables = new List<ChestTable>();

                var ids = SQLite.ExecuteQuery("SELECT chest_id FROM chest_table GROUP BY chest_id");

                foreach (var id in ids)
                {
                    // Chest ids with no backend table fall back to the normal table at the same
                    // position, so positions stay aligned with chest ids.
                    var result = backendService.GetChestTable((int)id["chest_id"]);
                    
                    if (result != null)
                    {
                        _specialTables.Add(new ChestTable(result));
                    }
                    else
                    {
                        _specialTables.Add(chestTables[_specialTables.Count]);
                    }
                }
            }

            return _specialTables;
        }
    }

    /// <summary>
    /// Indexed by star minus one in the fuse helpers, so a 3-star slot reads fuseCosts[2], and a
    /// star of 0 or one above the row count throws.
    /// </summary>
    private static List<FuseCost> fuseCosts
    {
        get
        {
            if (_fuseCosts == null)
            {
                _fuseCosts = new List<FuseCost>();
                var result = SQLite.ExecuteQuery("SELECT * FROM fuse_cost");

                foreach (var row in result)
                {
                    _fuseCosts.Add(new FuseCost(row));
                }
            }

            return _fuseCosts;
        }
    }
    #endregion

    #region Inventory
    private static PlayerDataManager pdm { get { return PlayerDataManager.Instance; } }

    /// <summary>
    /// Twenty or more slots counts as full; Add then refuses a relic unless forceAdd is set, and
    /// BuyChest checks this before charging.
    /// </summary>
    public static bool isInventoryFull{ get { return pdm.GetRelicSlotCount() >= 20; } }

    public static IEnumerable<RelicInventorySlot> InventoryEnumerator { get { return pdm.GetAllRelicSlot(); } }
    #endregion

    #region Populate
    /// <summary>
    /// Waits a frame, then fills each cache still null; each asynchronous query is polled once per
    /// frame until its callback sets result, and rows are added one per frame. The grouped chest_id
    /// query runs synchronously, and relics and specialTables are not preloaded. The fields become
    /// non-null before their rows arrive, so a lazy getter read meanwhile returns the partly filled
    /// list.
    /// </summary>
    private static IEnumerator InitializeCo()
    {
        List<Dictionary<string, object>> result = null;

        yield return null;

        if (_chests == null)
        {
            result = null;

            _chests = new List<ChestData>();

            SQLite.ExecuteQueryAsync("SELECT * FROM chest", true, delegate (List<Dictionary<string, object>> param)
            {
                result = param;
            });

            while (result == null)
            {
                yield return null;
            }

            foreach (var row in result)
            {
                _chests.Add(new ChestData(row));
                yield return null;
            }
        }

        if (_chestTables == null)
        {
            _chestTables = new List<ChestTable>();

            var ids = SQLite.ExecuteQuery("SELECT chest_id FROM chest_table GROUP BY chest_id");

            foreach (var id in ids)
            {
                // Cleared before every query so the wait loop below waits for this chest's rows
                // and not the previous chest's.
                result = null;

                System.Action<List<Dictionary<string, object>>> actionHandler = delegate (List<Dictionary<string, object>> obj)
                {
                    result = obj;
                };

                SQLite.ExecuteQueryAsync("SELECT * FROM chest_table WHERE chest_id = ?", true, actionHandler, (int)id["chest_id"]);

                while (result == null)
                {
                    yield return null;
                }
                _chestTables.Add(new ChestTable(result));
            }
        }

        if (_fuseCosts == null)
        {
            result = null;

            _fuseCosts = new List<FuseCost>();

            SQLite.ExecuteQueryAsync("SELECT * FROM fuse_cost", true, delegate (List<Dictionary<string, object>> obj)
            {
                result = obj;
            });

            while (result == null)
            {
                yield return null;
            }

            foreach (var row in result)
            {
                _fuseCosts.Add(new FuseCost(row));
                yield return null;
            }
        }
    }

    public static Coroutine Initialize()
    {
        return Coroutiner.StartCoroutineDelegate(InitializeCo());
    }

    public static ChestData GetChestByStoreId(string storeId)
    {
        foreach (ChestData chest in chests)
        {
            if (storeId.Equals((string)chest.storeId)) return chest;
        }

        return null;
    }

    /// <summary>
    /// Loads the relic table once into a dictionary keyed by id; a repeated id makes Dictionary.Add
    /// throw.
    /// </summary>
    public static Dictionary<int, RelicData> GetAllRelics()
    {
        if(relics == null)
        {
            var result = SQLite.ExecuteQuery("SELECT * FROM relic");
            relics = new Dictionary<int, RelicData>();

            foreach(var row in result)
            {
                var data = new RelicData(row);
                relics.Add(data.id, data);
            }
        }

        return relics;
    }

    /// <summary>
    /// An unknown id throws KeyNotFoundException from the dictionary indexer rather than returning
    /// null.
    /// </summary>
    public static RelicData GetRelic(int id)
    {
        if(relics == null)
        {
            GetAllRelics();
        }

        return relics[id];
    }

    public static RelicData GetRelicByStoreId(string storeId)
    {
        if (relics == null)
        {
            GetAllRelics();
        }

        foreach(var relic in relics.Values)
        {
            if (relic.storeId.Equals(storeId)) return relic;
        }

        return null;
    }

    public static RelicData GetRelic(this RelicInventorySlot slot)
    {
        return slot == null ? null : RelicManager.GetRelic(slot.relicId);
    }
    #endregion
    #region Inventory
    /// <summary>
    /// Resolves the inventory id PlayerDataManager records for that character and slot index into
    /// its inventory slot.
    /// </summary>
    public static RelicInventorySlot GetEquipped(int charId, int slotIndex = 0)
    {
        int slot = pdm.GetEquippedRelic(charId, slotIndex);
        return pdm.GetRelicSlot(slot);
    }

    public static RelicInventorySlot GetEquipped(this PlayerCharacter pc, int slotIndex = 0)
    {
        return GetEquipped(pc.id, slotIndex);
    }

    public static PlayerCharacter GetEquipper(int inventoryId)
    {
        return CharacterManager.GetCharacter(pdm.GetEquipper(inventoryId));
    }

    public static PlayerCharacter GetEquipper(this RelicInventorySlot slot)
    {
        return GetEquipper(slot.inventoryId);
    }

    /// <summary>
    /// Checks equip slots 0 and 1 by relic id, so it is true when either holds any copy of that
    /// relic, whatever its inventory id.
    /// </summary>
    public static bool IsEquipping(int charID, int relicID)
    {
        var relic = GetEquipped(charID);
        var relic2 = GetEquipped(charID, 1);

        bool isEquipped = (relic != null && relic.relicId == relicID) || (relic2 != null && relic2.relicId == relicID);

        return isEquipped;
    }

    public static bool IsEquipping(this PlayerCharacter pc, int relicID)
    {
        return IsEquipping(pc.id, relicID);
    }

    public static bool IsEquipping(this PlayerCharacter pc, RelicData relic)
    {
        return IsEquipping(pc.id, relic.id);
    }

    public static bool IsEquipped(int inventoryId)
    {
        return pdm.IsEquipped(inventoryId);
    }

    public static bool IsEquipped(this RelicInventorySlot slot)
    {
        return IsEquipped(slot.inventoryId);
    }
    #endregion

    #region Chest

    /// <summary>
    /// Chooses special or normal tables on each call, uses chestId as the list index and maps the
    /// drawn relic id through GetRelic.
    /// </summary>
    public static RelicData GetRandomRelic(int chestId)
    {
        List<ChestTable> tableToBeUsed = useSpecialTable ? specialTables : chestTables;

        RelicData result;
        ChestTable table = tableToBeUsed[chestId];
        int relicId = table.GetRandom();
        result = GetRelic(relicId);

        return result;
    }

    /// <summary>
    /// A rigged open always yields relic id 30 at one star; otherwise the relic comes from
    /// GetRandomRelic and the star from chest.weights. Add also leaves slot null when the inventory
    /// is full.
    /// </summary>
    public static RelicInventorySlot Open(this ChestData chest, bool showResult = false, bool isRigged = false)
    {
        var relic = isRigged ? GetRelic(30) : GetRandomRelic(chest.id);

        RelicInventorySlot slot = null;

        if(isRigged)
        {
            slot = relic.Add(1);
        }
        else
        {
            // Range(0, 1000) modulo 100 gives a value in [0, 100); weights are summed until the
            // sum passes it, and the star is that weight's position plus one. With weights {50,
            // 30, 20} and random 65 the sums are 50 then 80, giving two stars; if random reaches
            // the total of all weights no star is chosen.
            float random = UnityEngine.Random.Range(0f, 1000f) % 100f;
            float accumulated = 0;

            for (int i = 1; i <= chest.weights.Length; i++)
            {
                accumulated += chest.weights[i - 1];
                if (random < accumulated)
                {
                    slot = relic.Add(i);
                    break;
                }
            }
        }

        

        // The chest is taken from the store only when a relic was added.
        if (slot == null) return null;

        Store.Take(chest.storeId, 1);

        if (showResult)
        {
            // SHow Result
            UIController.Instance.Show(chest.openChestEffect, relic, slot.star);
        }



        string spendType;

        // Ids 1 and 2 are the chests BuyPandora and BuyTitan buy; every other id is recorded as
        // normal.
        switch (chest.id)
        {
            case 1: spendType = "chest_type_pandora"; break;
            case 2: spendType = "chest_type_titan"; break;
            default: spendType = "chest_type_normal"; break;
        }
        
        WelleFen.RecordChestOpen(relic, slot.star, spendType);
        return slot;
    }
    #endregion

    #region Relic Data
    /// <summary>
    /// Creates a slot with the next inventory id from PlayerDataManager and zero xp, stores it and
    /// calls Unlock; returns null, adding nothing, when the inventory is full and forceAdd is
    /// false.
    /// </summary>
    public static RelicInventorySlot Add(this RelicData relic, int star, bool forceAdd = false)
    {
        if (!isInventoryFull || forceAdd)
        {
            int inventoryId = pdm.GetRelicSlotId();
            RelicInventorySlot result = new RelicInventorySlot()
            {
                inventoryId = inventoryId,
                relicId = relic.id,
                star = star,
                xp = 0
            };

            pdm.AddRelic(result);
            Unlock(relic);
            return result;
        }

        return null;
    }

    public static bool IsUnlocked(this RelicData relic)
    {
        return pdm.IsRelicUnlocked(relic.id);
    }

    public static bool IsSeen(this RelicData relic)
    {
        return pdm.IsRelicSeen(relic.id);
    }

    /// <summary>
    /// Only for a relic IsUnlocked reports as locked, sets its seen status to false; View sets it
    /// to true only once IsUnlocked holds.
    /// </summary>
    public static void Unlock(this RelicData relic)
    {
        if(!relic.IsUnlocked()) pdm.SetSeenStatus(relic.id, false);
    }

    public static void View(this RelicData relic)
    {
        if(relic.IsUnlocked()) pdm.SetSeenStatus(relic.id, true);
    }

    #endregion

    #region Fuse
    /// <summary>
    /// A material gives the expValue of its star's fuse_cost row, doubled when it is the same relic
    /// as the base; a 2-star copy of the base relic with expValue 40 gives 80.
    /// </summary>
    public static int GetTotalXp(this RelicInventorySlot slot, RelicInventorySlot baseSlot)
    {
        return fuseCosts[slot.star - 1].expValue * (slot.relicId == baseSlot.relicId ? 2 : 1);
    }

    public static int GetTotalXp(this IEnumerable<RelicInventorySlot> slots, RelicInventorySlot baseSlot)
    {
        int result = 0;
        foreach(var slot in slots)
        {
            result += slot.GetTotalXp(baseSlot);
        }
        return result;
    }

    public static int GetReqXp(this RelicInventorySlot slot)
    {
        return fuseCosts[slot.star - 1].expReq;
    }

    public static int GetFusePrice(this RelicInventorySlot slot)
    {
        return fuseCosts[slot.star - 1].cost;
    }

    public static int GetFusePrice(this IEnumerable<RelicInventorySlot> slots)
    {
        int result = 0;
        foreach (var slot in slots)
        {
            result += slot.GetFusePrice();
        }
        return result;
    }

    /// <summary>
    /// Slots at 5 stars or more do nothing and action is never called. Otherwise the coin price, 0
    /// when rigged, is bought through a NonStoreRequest whose callback applies the xp and removes
    /// the materials, and action runs only after the request finishes with a true result.
    /// </summary>
    private static IEnumerator FuseCo(RelicInventorySlot slot, bool isRigged, System.Action<RelicInventorySlot> action, params RelicInventorySlot[] materials)
    {
        yield return null;

		if (slot.star < 5)
        {
            int price = isRigged ? 0 : materials.GetFusePrice();

            NonStoreRequest request = new NonStoreRequest("currency_coin", price, delegate ()
            {
                WelleFen.RecordFuse(slot.GetRelic(), slot.star);
                int totalXp = materials.GetTotalXp(slot);
                int reqXp = slot.GetReqXp();

                // With xp 90, 50 gained and 120 required, the slot ends at 120 and the excess is
                // dropped.
                slot.xp = Mathf.Min(slot.xp + totalXp, reqXp);
                // autoSave stays off while the slot is written and each material removed, and the
                // inventory is saved by one SaveRelicInventory call before it is turned back on.
                pdm.autoSave = false;
                pdm.SetRelic(slot);

                foreach (var material in materials)
                {
                    Remove(material);
                }

                pdm.SaveRelicInventory();
                pdm.autoSave = true;
            });

            request.Buy();

            while (!request.isDone)
            {
                yield return null;
            }

            if (request.result)
            {
                if (action != null) action.Invoke(slot);
            }
        }
    }

    /// <summary>
    /// Any material above 3 stars first needs the player's confirmation; cancelling does nothing,
    /// and the fuse only starts from the confirm callback.
    /// </summary>
    public static void Fuse(this RelicInventorySlot slot, bool isRigged,  System.Action<RelicInventorySlot> action, params RelicInventorySlot[] materials)
    {
        bool hasHighStar = false;
        foreach(var mat in materials)
        {
            if(mat.star > 3)
            {
                hasHighStar = true;
                break;
            }                
        }

        if(hasHighStar)
        {
            UIController.Instance.ShowConfirmation(string.Empty, Localization.Get("dialog.message.HighStarMaterial"), delegate ()
            {
                Coroutiner.StartCoroutineDelegate(FuseCo(slot, isRigged, action, materials));
            },
            null);
        }
        else
        {
            Coroutiner.StartCoroutineDelegate(FuseCo(slot, isRigged, action, materials));
        }
    }
    #endregion

    #region Upgrade
    /// <summary>
    /// Needs at least three materials, each at the slot's star, or returns without changes and
    /// without calling action. On success the slot loses its xp, gains one star and the materials
    /// are removed under the same autoSave pattern as fusing.
    /// </summary>
    public static void Promote(this RelicInventorySlot slot, System.Action<RelicInventorySlot> action, params RelicInventorySlot[] materials)
    {
        if (materials.Length < 3) return;

        foreach (var material in materials)
        {
            if (slot.star != material.star) return;
        }

        slot.xp = 0;
        slot.star += 1;
        pdm.autoSave = false;

        pdm.SetRelic(slot);

        foreach (var material in materials)
        {
            Remove(material);
        }

        pdm.SaveRelicInventory();
        pdm.autoSave = true;

        if(action != null) action.Invoke(slot);
    }
    #endregion

    #region Remove & View
    /// <summary>
    /// An equipped relic is first cleared from its character's slot, so no character keeps the
    /// removed inventory id equipped.
    /// </summary>
    public static void Remove(int inventoryId)
    {
        if (IsEquipped(inventoryId))
        {
            var equipper = GetEquipper(inventoryId);
            var equipSlot = pdm.GetEquipIndex(inventoryId);
            Unequip(inventoryId, equipper.id, equipSlot);
        }

        pdm.RemoveRelic(inventoryId);
    }

    public static void Remove(this RelicInventorySlot slot)
    {
        Remove(slot.inventoryId);
    }

    public static void View(this RelicInventorySlot slot)
    {
        if (slot != null)
        {
            slot.hasSeen = true;
            pdm.SetRelic(slot);
        }
    }
    #endregion

    #region Equip
    /// <summary>
    /// Does nothing when the character already equips a copy of the same relic in either slot, a
    /// check skipped if the inventory id has no slot. An item equipped on another character is
    /// unequipped there before it goes into slotIndex.
    /// </summary>
    public static void Equip(int inventoryId, int charId, int slotIndex = 0)
    {
        RelicInventorySlot slot = pdm.GetRelicSlot(inventoryId);

        if(slot != null)
        {
            if (IsEquipping(charId, slot.relicId)) return;
        }

        if (IsEquipped(inventoryId))
        {
            var equipper = GetEquipper(inventoryId);
            var equipSlot = pdm.GetEquipIndex(inventoryId);
            Unequip(inventoryId, equipper.id, equipSlot);
        }
        pdm.SetEquippedRelic(charId, inventoryId, slotIndex);
    }

    public static void Equip(this RelicInventorySlot slot, int charId, int slotIndex = 0)
    {
        Equip(slot.inventoryId, charId, slotIndex);
    }

    public static void Unequip(int inventoryId, int charId, int slotIndex)
    {
        pdm.SetEquippedRelic(charId, -1, slotIndex);
    }

    public static void Unequip(int inventoryId, int charId)
    {
        pdm.SetEquippedRelic(charId, -1, pdm.GetEquipIndex(inventoryId));
    }

    public static void Unequip(this RelicInventorySlot slot)
    {
        var equipper = GetEquipper(slot);
        if (equipper != null)
        {
            Unequip(slot.inventoryId, equipper.id);
        }
    }
    #endregion

    #region Buy Chests

    /// <summary>
    /// Returns the first valid ChestDiscount promotion targeting this chest id, or null.
    /// </summary>
    public static Promotion GetPromotion(int chestId)
    {
        var backendService = ApplicationController.Instance.GetBackendService();

        foreach (var promo in backendService.GetPromotions())
        {
            if (promo.type == Promotion.PromoType.ChestDiscount
                && promo.isValid && promo.targetId == chestId)
            {
                return promo;
            }
        }

        return null;
    }

    /// <summary>
    /// Multiplies and floors, so price 300 with invValue 0.75 costs 225; without a promotion the
    /// listed price is used.
    /// </summary>
    public static int GetPromoPrice(int chestId)
    {
        var promo = GetPromotion(chestId);
        var price = chests[chestId].price;
        return (promo != null) ? Mathf.FloorToInt((int)price * promo.invValue) : (int)price;
    }

    /// <summary>
    /// A full inventory shows a message and returns before anything is charged. On success the
    /// chest is given to the store and opened at once; if Open adds no relic it returns null and
    /// the given chest stays in the store, and onSuccess receives that null slot.
    /// </summary>
    public static void BuyChest(int chestId, bool isRigged = false, System.Action<int, RelicInventorySlot> onSuccess = null)
    {
        if (isInventoryFull)
        {
            UIController.Instance.ShowMessage(Localization.Get("dialog.title.RelicFull"), Localization.Get("dialog.message.RelicFull"));
            return;
        }

        var chest = chests[chestId];

        var price = isRigged ? 0 : RelicManager.GetPromoPrice(chestId);

        NonStoreRequest req = new NonStoreRequest(chest.priceType, price, delegate ()
        {
            Store.Give(chest.storeId, 1, true);
            var slot = chest.Open(true, isRigged);
            if (onSuccess != null) onSuccess(price, slot);
        });

        req.Buy();
    }

    public static void BuyNormal(bool isRigged = false)
    {
        BuyChest(0, isRigged);
    }

    /// <summary>
    /// Buys chest 1 and records the gem spend, with the current Store.gem, half a second after a
    /// successful purchase.
    /// </summary>
    public static void BuyPandora()
    {
        System.Action<int, RelicInventorySlot> onSuccess = delegate (int price, RelicInventorySlot slot)
        {
            Coroutiner.WaitAndDo(0.5f, delegate ()
            {
                WelleFen.RecordGemSpend("spend_type_chest_pandora", price, Store.gem);
            });
        };

        BuyChest(1, false, onSuccess);
    }

    public static void BuyTitan()
    {

        System.Action<int, RelicInventorySlot> onSuccess = delegate (int price, RelicInventorySlot slot)
        {
            Coroutiner.WaitAndDo(0.5f, delegate ()
            {
                WelleFen.RecordGemSpend("spend_type_chest_titan", price, Store.gem);
            });
        };

        BuyChest(2, false, onSuccess);
    }

    #endregion

}
