/*
 * Turns rows of the local `shop` SQLite table into shop item models and wraps the store inventory
 * for coin, gem and item balances. Rows with id up to 5 become currency packs and the rest become
 * bundles, each list cached in a static array on first fetch. Backend promotions set discounted
 * gem values and decide which bundles are active. Init must run for completed in-app purchases to
 * be counted and recorded with the source saved by Buy, and Destroy unsubscribes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Fentaza.GF;
using Soomla.Store;
using Fentaza.Framework;
using SecureMePlugin;

public abstract class StoreItem
{
	public readonly int id;
	public readonly string storeId;
	public readonly string pid;
	public readonly string name;
	public readonly string description;
	public readonly string icon;
	public readonly SecureInt value;
	public readonly float price;
	public readonly string price_string;
	
    public StoreItem(Dictionary<string, object> data)
    {
		id = (int)data["id"];
		// PREFIX is read while the base constructor runs, and the subclasses return constants, so
		// a CurrencyPack row with id 3 gets the inventory id "currPack_3".
		storeId = PREFIX + id.ToString();
		pid = (string)data["pid"];
		name = Localization.Get((string)data["name"]);
		description = Localization.Get((string)data["description"]);
		icon = (string)data["icon"];
		value = (SecureInt)(int)data["value"];
		price = (float)Convert.ToDouble(data["price"]);
		price_string = (string)data["price_string"];
		
		// The substitution runs after localization, so the translated text is the one that carries
		// the placeholder; with value 500, "<value>" becomes "500".
		description = description.Replace("<value>", value.ToString());
    }
	
	public virtual string PREFIX
	{
		get { return string.Empty; }
	}
}

public class CurrencyPack : StoreItem
{
	public const string _PREFIX = "currPack_";
	
	public CurrencyPack(Dictionary<string, object> data)
		: base(data)
	{
	}
	
	public override string PREFIX
	{
		get { return _PREFIX; }
	}
}

public class BundlePack : StoreItem
{
	public const string _PREFIX = "bundPack_";
	
	/// <summary>
	/// The constructor does not set this; GetActiveBundle writes the promotion's end time here on
	/// the cached instance.
	/// </summary>
	public long expire;

	public BundlePack(Dictionary<string, object> data)
        : base(data)
    {
			
	}
	
	public override string PREFIX
	{
		get { return _PREFIX; }
	}
}

public static class Store
{
	private static CurrencyPack[] cachedPacks = null;
	private static BundlePack[] cachedBundles = null;
	private static string purchaseSource = null;
	
	/// <summary>
	/// The coin and gem tables are paired by index, and ConvertToGem interpolates between
	/// neighbouring entries, so both need the same length and at least two entries.
	/// </summary>
	private static SecureInt[] coinPlateaus = {
		250,
		500,
		2000,
		11000,
		65000,
		389000
	};
	
	private static SecureInt[] gemPlateaus = {
		1,
		5,
		25,
		125,
		625,
		3125
	};

	public static int coin
	{
		get { return StoreInventory.GetItemBalance("currency_coin"); }
	}

	public static int gem
	{
		get { return StoreInventory.GetItemBalance("currency_gem"); }
	}

	public static void AddCoin(int value)
	{
		StoreInventory.GiveItem("currency_coin", value);
	}

	/// <summary>
	/// The difference from the current balance is passed to GiveItem. With a balance of 300 and a
	/// target of 100, it passes -200. Negative targets are clamped to 0 first.
	/// </summary>
	public static void SetCoin(int value)
	{
		value = Mathf.Max(value, 0);
		int curr = StoreInventory.GetItemBalance("currency_coin");
		int val = value - curr;
		StoreInventory.GiveItem("currency_coin", val);
	}

	public static void AddGem(int value)
	{
		StoreInventory.GiveItem("currency_gem", value);
	}

	public static void SetGem(int value)
	{
		value = Mathf.Max(value, 0);
		int curr = StoreInventory.GetItemBalance("currency_gem");
		int val = value - curr;
		StoreInventory.GiveItem("currency_gem", val);
	}
	
	public static CurrencyPack[] GetCurrencyPacks()
	{
		// The cache is filled once and never reset in this class, so later changes to the table
		// are not picked up.
		if (cachedPacks == null)
		{
			List<Dictionary<string, object>> rows = SQLite.ExecuteQuery("SELECT * FROM shop WHERE id <= 5");
			cachedPacks = new CurrencyPack[rows.Count];
			
			for (int x = 0; x < rows.Count; x++)
			{
				Dictionary<string, object> row = rows[x];
				cachedPacks[x] = new CurrencyPack(row);
			}
		}
		
		return cachedPacks;
	}
	
	/// <summary>
	/// Despite the name, this runs synchronously and calls the callback before returning.
	/// </summary>
	public static void GetCurrencyPacksAsync(Action<CurrencyPack[]> fetchCallback)
	{
		if (cachedPacks == null)
		{
			List<Dictionary<string, object>> rows = SQLite.ExecuteQuery("SELECT * FROM shop WHERE id <= 5");
			cachedPacks = new CurrencyPack[rows.Count];
			
			for (int x = 0; x < rows.Count; x++)
			{
				Dictionary<string, object> row = rows[x];
				cachedPacks[x] = new CurrencyPack(row);
			}
		}
		
		fetchCallback(cachedPacks);
	}
	
	public static Promotion GetPromotion(this CurrencyPack pack)
	{
		IBackendService bservice = ApplicationController.Instance.GetBackendService();
		foreach (Promotion promo in bservice.GetPromotions())
		{
			if (promo.type == Promotion.PromoType.GemDiscount && promo.isValid && promo.targetId == pack.id)
			{
				return promo;
			}
		}
		
		return null;
	}
	
	public static int GetPromoValue(this CurrencyPack pack)
	{
		Promotion promo = pack.GetPromotion();
		if (promo == null)
		{
			return pack.value;
		}
		else
		{
			// The pack value is divided by the promotion's invValue and rounded down. With a value
			// of 100 and an invValue of 0.5, the result is 200.
			return Mathf.FloorToInt(pack.value / promo.invValue);
		}
	}
	
	public static BundlePack[] GetBundles()
	{
		if (cachedBundles == null)
		{
			List<Dictionary<string, object>> rows = SQLite.ExecuteQuery("SELECT * FROM shop WHERE id > 5");
			cachedBundles = new BundlePack[rows.Count];
			
			for (int x = 0; x < rows.Count; x++)
			{
				Dictionary<string, object> row = rows[x];
				cachedBundles[x] = new BundlePack(row);
			}
		}
		
		return cachedBundles;
	}
	
	public static void GetBundlesAsync(Action<BundlePack[]> fetchCallback)
	{
		if (cachedBundles == null)
		{
			List<Dictionary<string, object>> rows = SQLite.ExecuteQuery("SELECT * FROM shop WHERE id > 5");
			cachedBundles = new BundlePack[rows.Count];
			
			for (int x = 0; x < rows.Count; x++)
			{
				Dictionary<string, object> row = rows[x];
				cachedBundles[x] = new BundlePack(row);
			}
		}
		
		fetchCallback(cachedBundles);
	}
	
	public static BundlePack GetBundle(int id)
	{
		foreach (BundlePack bundle in GetBundles())
		{
			if (bundle.id == id)
			{
				return bundle;
			}
		}
		
		return null;
	}
	
	public static BundlePack[] GetActiveBundle()
	{
		List<BundlePack> bundles = new List<BundlePack>();
		IBackendService bservice = ApplicationController.Instance.GetBackendService();
		foreach (Promotion promo in bservice.GetPromotions())
		{
			BundlePack bundle = GetBundle(promo.targetId);
			if (promo.type == Promotion.PromoType.Bundles && promo.isValid)
			{
				// A promotion value below 1 shows the bundle without limit. Otherwise the value
				// caps how many of that bundle the player may own: with a value of 2, a balance of
				// 1 shows it and a balance of 2 hides it.
				if (promo.value < 1 || promo.value > StoreInventory.GetItemBalance(bundle.storeId))
				{
					bundle.expire = promo.validityEnd;
					bundles.Add(bundle);
				}
			}
		}
		
		return bundles.ToArray();
	}
	
	// Ads
	private static void ConfirmAds()
	{
		WelleFen.RecordVideoAds("ads_source_gem");
		UIController.Instance.HideLoadingSimple();
	}
	
	private static void CloseAds()
	{
		UIController.Instance.ShowMessage(string.Empty, Localization.Get("dialog.message.AdsClosed"));
		UIController.Instance.HideLoadingSimple();
	}
	
	public static void GetFreeGem()
	{
		// Both the close callback and the confirm callback hide this loading indicator again.
		UIController.Instance.ShowLoadingSimple();
		
		Ads.ShowIncentivizedAds(
			RewardManager.WatchVideoReward, 
			CloseAds, 
			ConfirmAds, false);
	}
	
	// Inapp
	private static void PurchaseComplete(string itemId)
	{
		// The casts expect an item bought through the market, since its product id and price are
		// read for recording.
		PurchasableVirtualItem obj = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
		
		MarketItem market_item = ((PurchaseWithMarket)obj.PurchaseType).MarketItem;

        // The running purchase count is stored in secure prefs, so it persists across sessions and
        // is incremented once per completed purchase.
        SecureInt purchaseCount = SecurePrefs.GetInt("purchase_count", 0) + 1;
		SecurePrefs.SetInt("purchase_count", purchaseCount);
		
		int charUnlocked = 0;
		foreach (var character in CharacterManager.GetAllCharacters())
		{
			// Only bought characters with id above 0 count as unlocked.
			if (character.id > 0 && character.boughtStatus)
			{
				charUnlocked++;
			}
		}
		
        WelleFen.RecordPurchase(market_item.ProductId, (float)market_item.Price, StageManager.latestStage, purchaseCount, charUnlocked, purchaseSource);
	}
	
	public static void Buy(string storeId, string source = null)
	{
		// When IAP is not ready or a purchase is already in progress, the call does nothing and
		// gives no message.
		if (FentazaSDK.Instance.iapService.isIAPready && !FentazaSDK.Instance.iapService.isIAPinProcess)
		{
			try
			{
				FentazaSDK.InAppPurchase.Purchase(storeId);
				// The source is stored after Purchase returns, and PurchaseComplete later reads
				// it. If Purchase throws, the previous source is kept.
				purchaseSource = source;				
			}
			catch (InsufficientFundsException ex)
			{
				UIController.Instance.ShowMessage(string.Empty, ex.Message);
			}
		}
	}
	
	public static void Buy(StoreItem item, string source = null)
	{
		Store.Buy(item.storeId, source);
	}
	
	public static VirtualItem Get(string storeId)
	{
		return StoreInfo.GetItemByItemId(storeId);
	}
	
	public static void Give(string storeId, int amount = 1, bool notify = true)
	{
		// With notify on, the item goes through StoreInventory. With notify off, Give is called on
		// the item itself with its notify flag false.
		if(notify)
			StoreInventory.GiveItem(storeId, amount);
		else
			StoreInfo.GetItemByItemId(storeId).Give(amount, false);
	}
	
	public static void Take(string storeId, int amount = 1)
	{
		StoreInventory.TakeItem(storeId, amount);
	}
	
	public static void Replace(string storeId, int amount = 0, bool notify = false)
	{
		VirtualItem item = StoreInfo.GetItemByItemId(storeId);
		item.ResetBalance(amount, notify);
	}
	
	public static int GetBalance(string storeId)
	{
		return StoreInventory.GetItemBalance(storeId);
	}
	
	public static int ConvertToGem(int coins)
	{
		// Any amount up to the first coin plateau costs the first gem plateau, 1 gem.
		if (coins <= coinPlateaus[0])
		{
			return gemPlateaus[0];
		}

		int at = 0;
		SecureInt coin_low = coinPlateaus[at];
		SecureInt coin_high = coinPlateaus[at+1];
		SecureInt gem_low = gemPlateaus[at];
		SecureInt gem_high = gemPlateaus[at+1];
		// The loop stops at the last segment, so amounts above 389000 are extrapolated from the
		// 65000 to 389000 segment.
		while (coin_high < coins && at < coinPlateaus.Length - 2)
		{
			at++;
			coin_low = coinPlateaus[at];
			coin_high = coinPlateaus[at + 1];
			gem_low = gemPlateaus[at];
			gem_high = gemPlateaus[at + 1];
		}

		// This uses integer interpolation within the segment. For 1000 coins the segment is 500 to
		// 2000 coins for 5 to 25 gems: 1500/20 = 75, then 500/75 = 6, plus 5 gives 11 gems.
		return (int)(((SecureInt)coins - coin_low) / ((coin_high - coin_low) / (gem_high - gem_low)) + gem_low);
	}
	
	public static void Init()
	{
		FentazaSDK.InAppPurchase.onPurchaseComplete += PurchaseComplete;
	}
	
	public static void Destroy()
	{
		FentazaSDK.InAppPurchase.onPurchaseComplete -= PurchaseComplete;
	}
}

public static class VirtualItemExtension
{
	public static StoreAsset.BWStoreIcon GetIcon(this VirtualItem vi)
	{
		StoreAsset.BWStoreIcon icon;
		// If the item id has no entry in the map, TryGetValue leaves the default value of
		// BWStoreIcon, and that is returned.
		StoreAsset.iconMap.TryGetValue(vi.ItemId, out icon);
		
		return icon;
	}
}
