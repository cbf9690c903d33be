/*
 * Defines the game economy for the Soomla store: two virtual currencies, a list of goods and a set
 * of gem packs sold through the market. The goods come from characters, skins, blessing tokens,
 * relics, chests, collectibles, tickets and bundle packs. Each getter builds its array once into a
 * static field and returns that same array afterwards. While building, it registers icons in
 * iconMap by item ID, so an icon lookup only succeeds after the matching getter has run. Every ID
 * added to iconMap must be distinct, because Dictionary.Add throws on a repeated key.
 */
using BWCommon;
using Soomla.Store;
using System.Collections.Generic;
using UnityEngine;

/// StoreAssets grant SOOMLA the definition of your game economy. StoreAssets hold the description of virtual currencies,
///  goods, categories etc.
public class StoreAsset : IStoreAssets {

	/// <summary>
	/// Icon of one store item: either a resource path in _iconSprite, loaded as a Sprite on each
	/// read of iconSprite, or a plain iconString; each entry below fills one of the two.
	/// </summary>
	public struct BWStoreIcon
	{
		public string _iconSprite;
		public Sprite iconSprite
		{
			// A null path gives a null sprite without calling the loader, and nothing here caches
			// the loaded sprite.
			get { return (_iconSprite != null) ? ResourceManager.Load<Sprite>(_iconSprite) : null; }
		}
		public string iconString;
	}
	/// <summary>
	/// Static, so it outlives any StoreAsset instance; it is filled only as a side effect of
	/// GetCurrencies, GetGoods and GetCurrencyPacks.
	/// </summary>
	public static Dictionary<string, BWStoreIcon> iconMap = new Dictionary<string, BWStoreIcon>();

	/** Static Final Members **/
	public const string CURRENCY_COIN_ID = "currency_coin";
	public const string CURRENCY_GEM_ID = "currency_gem";

	public static VirtualCurrency CoinCurrency = new VirtualCurrency(
		"Coin",                               // Name
		"",                                               // Description
		CURRENCY_COIN_ID                                        // Item ID
		);

	public static VirtualCurrency GemCurrency = new VirtualCurrency(
		"Gem",                                 // Name
		"",                                               // Description
		CURRENCY_GEM_ID                                      // Item ID
		);

	public int GetVersion()
	{
		if (Debug.isDebugBuild) {
			SecureInt cur_version = SecurePrefs.GetInt("StoreAssetVersion", -1);
			SecurePrefs.SetInt("StoreAssetVersion", ++cur_version);
			return cur_version;
		}
		else {
			return (int)((List<Dictionary<string, object>>)SQLite.ExecuteQuery("PRAGMA user_version"))[0]["user_version"];
		}
	}

	static VirtualCurrency[] currencies;
	/** IStoreAssets Implementation **/
	public VirtualCurrency[] GetCurrencies() {
		// The null check makes the array build and the icon registration run once, so the same
		// keys are never added twice.
		if (currencies == null) {
			currencies = new VirtualCurrency[]{CoinCurrency, GemCurrency};

			iconMap.Add(CoinCurrency.ItemId, new BWStoreIcon() { iconString = "icon_coin" });
			iconMap.Add(GemCurrency.ItemId, new BWStoreIcon() { iconString = "gem" });
		}
		return currencies;
	}

	static VirtualGood[] goods;
	public VirtualGood[] GetGoods() {
		if (goods == null) {
			List<VirtualGood> goodList = new List<VirtualGood>();

			//characters
			PlayerCharacter[] chars = CharacterManager.GetAllCharacters();
			// Characters are lifetime goods, kept after one purchase, and cost c.price gems.
			foreach (PlayerCharacter c in chars) {
				goodList.Add(new LifetimeVG(
					c.name,                      // Name
					string.Empty,                // Description
					c.storeId,                    // Item ID
					new PurchaseWithVirtualItem(CURRENCY_GEM_ID, c.price)   // Purchase Type
					));
				iconMap.Add(c.storeId, new BWStoreIcon() { _iconSprite = c.iconString });
			}

			//skins
			PlayerSkin[] skins = CharacterManager.GetAllSkin();
			// Skins are priced in gems but get no iconMap entry.
			foreach (PlayerSkin s in skins) {
				goodList.Add(new LifetimeVG(
					s.name,                      // Name
					"",                // Description
					s.storeId,                    // Item ID
					new PurchaseWithVirtualItem(CURRENCY_GEM_ID, s.price)   // Purchase Type
					));
			}

			//blessings
			goodList.Add(new SingleUseVG(
				 "Token of Zeus' Blessing",                      // Name
				 "",                // Description
				 BlessingType.blessing_zeus.ToString(),                    // Item ID
				 new PurchaseWithVirtualItem(CURRENCY_GEM_ID, 10)   // Purchase Type
				 ));
			// Blessing tokens are single-use goods at a fixed 10 gems, and their item IDs are
			// BlessingType enum names.
			goodList.Add(new SingleUseVG(
				 "Token of Poseidon's Blessing",                      // Name
				 "",                // Description
				 BlessingType.blessing_poseidon.ToString(),                    // Item ID
				 new PurchaseWithVirtualItem(CURRENCY_GEM_ID, 10)   // Purchase Type
				 ));
			goodList.Add(new SingleUseVG(
				 "Token of Hades' Blessing",                      // Name
				 "",                // Description
				 BlessingType.blessing_hades.ToString(),                    // Item ID
				 new PurchaseWithVirtualItem(CURRENCY_GEM_ID, 10)   // Purchase Type
				 ));
			// Icons are keyed by the same enum names used as item IDs, so renaming an enum member
			// changes both.
			iconMap.Add(BlessingType.blessing_zeus.ToString(), new BWStoreIcon() { iconString = "icon_zeus" });
			iconMap.Add(BlessingType.blessing_poseidon.ToString(), new BWStoreIcon() { iconString = "icon_poseidon" });
			iconMap.Add(BlessingType.blessing_hades.ToString(), new BWStoreIcon() { iconString = "icon_hades" });

			//Relics
			Dictionary<int, RelicData> relics = RelicManager.GetAllRelics();
			// Relics, collectibles and tickets are listed at zero coins and take their description
			// and icon from their loaded data.
			foreach (RelicData r in relics.Values) {
				goodList.Add(new SingleUseVG(
					r.name,                      // Name
					r.description,               // Description
					r.storeId,                    // Item ID
					new PurchaseWithVirtualItem(CURRENCY_COIN_ID, 0)   // Purchase Type
					));
				iconMap.Add(r.storeId, new BWStoreIcon() { _iconSprite = r.iconString });
			}

			//Chests
			List<ChestData> chests = RelicManager.chests;
			// Chests are the only virtual-item goods whose currency comes from data, through
			// priceType.
			foreach (ChestData c in chests) {
				goodList.Add(new SingleUseVG(
					c.name,                   	   // Name
					c.desc,              // Description
					(string)c.storeId,                    // Item ID
					new PurchaseWithVirtualItem((string)c.priceType, (int)c.price)   // Purchase Type
					));
				iconMap.Add((string)c.storeId, new BWStoreIcon() { _iconSprite = c.iconString });
			}

			//Collectible
			Dictionary<int, Collectible> collectibles = Collectible.GetAll();
			foreach (Collectible item in collectibles.Values) {
				goodList.Add(new SingleUseVG(
					item.name,                      // Name
					item.description,                // Description
					item.storeId,                    // Item ID
					new PurchaseWithVirtualItem(CURRENCY_COIN_ID, 0)   // Purchase Type
					));
				iconMap.Add(item.storeId, new BWStoreIcon() { _iconSprite = item.iconString });
			}

			//priceCode ticket
			Dictionary<int, Ticket> tickets = Ticket.GetAll();
			// Ticket.GetAll loads the tickets table on first use.
			foreach (Ticket ticket in tickets.Values) {
				goodList.Add(new SingleUseVG(
					ticket.name,                      // Name
					ticket.description,                // Description
					ticket.storeId,                    // Item ID
					new PurchaseWithVirtualItem(CURRENCY_COIN_ID, 0)   // Purchase Type
					));

				iconMap.Add(ticket.storeId, new BWStoreIcon() { _iconSprite = ticket.iconString });
			}

			//bundlePacks
			BundlePack[] packs = Store.GetBundles();
			// Bundle packs are bought with real money through the market, using p.pid as the
			// product ID.
			foreach (BundlePack p in packs) {
				goodList.Add(new SingleUseVG(
					 p.name,                      // Name
					 p.description,                // Description
					 p.storeId,                    // Item ID
					 new PurchaseWithMarket(p.pid, p.price)   // Purchase Type (Product ID, Price)
					 ));
				iconMap.Add(p.storeId, new BWStoreIcon() { iconString = p.icon});
			}

			// Later calls return this array even if the source data changes.
			goods = goodList.ToArray();
		}

		return goods;
	}

	static VirtualCurrencyPack[] currencyPacks;
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		if (currencyPacks == null) {
			CurrencyPack[] packs = Store.GetCurrencyPacks();
			List<VirtualCurrencyPack> vCurrencyPacks = new List<VirtualCurrencyPack>();
			foreach( CurrencyPack p in packs) {
				// Each pack grants p.value gems for a market purchase of p.pid; a pack with value
				// 100 adds 100 gems.
				vCurrencyPacks.Add(
					new VirtualCurrencyPack(
						p.name,
						p.description,
						p.storeId,
						p.value,
						CURRENCY_GEM_ID,
						new PurchaseWithMarket(p.pid, p.price)
						));
				iconMap.Add(p.storeId, new BWStoreIcon() { _iconSprite = p.icon });
			}
			currencyPacks = vCurrencyPacks.ToArray();
		}

		return currencyPacks;
	}

	/// <summary>
	/// No categories are defined, and a new empty array is returned on each call.
	/// </summary>
	public VirtualCategory[] GetCategories() {
        return new VirtualCategory[]{};
	}
}
