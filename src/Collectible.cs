using System.Collections.Generic;
using UnityEngine;

public class Collectible {

    public const string PREFIX = "collectible_";

    public int id;

    public string storeId;
    public string name;
    public string description;

    private string _iconString;

    private static Dictionary<int, Collectible> _collectibles;

    public Collectible(Dictionary<string, object> data) {
        // The casts require the database row to hold exactly these keys and types; a missing key
        // or a different type throws.
        this.id = (int)data["id"];
        // The store id is the prefix plus the numeric id, so id 5 becomes "collectible_5".
        this.storeId = PREFIX + id;
        this.name = (string)data["name"];
        this.description = (string)data["description"];
        this._iconString = (string)data["icon"];
    }

    public string iconString {
        get {
            return _iconString;
        }
    }

    public Sprite icon {
        get {
            // The sprite is loaded again on every read, so callers should keep the result instead
            // of reading it repeatedly.
            return ResourceManager.Load<Sprite>(_iconString);
        }
    }

    private static Dictionary<int, Collectible> collectibles {
        get {
            // The table is read once on first access and then cached for the rest of the session.
            // A duplicate id in the table makes Add throw on that first access.
            if (_collectibles == null) {
                List<Dictionary<string, object>> dataList = SQLite.ExecuteQuery("SELECT * FROM collectibles", true, new object[0]);
                _collectibles = new Dictionary<int, Collectible>();
                foreach (Dictionary<string, object> data in dataList) {
                    Collectible collectible = new Collectible(data);
                    _collectibles.Add(collectible.id, collectible);
                }
            }
            return _collectibles;
        }
    }

    public static Dictionary<int, Collectible> GetAll() {
        return collectibles;
    }

    public static Collectible Get(int id) {
        Collectible result;
        // An unknown id returns null rather than throwing.
        collectibles.TryGetValue(id, out result);
        return result;
    }

}

/// <summary>
/// Implementation of the NonStoreRequest class.
/// </summary>
public class NonStoreRequest {

    /// <summary>
    /// This stores the price of the required currency.
    /// </summary>
    /// <value>The price.</value>
    public int price { get; private set; }
    /// <summary>
    /// This stores the id of the required currency.
    /// </summary>
    /// <value>The currency identifier.</value>
    public string currencyId { get; private set; }
    /// <summary>
    /// This stores the callback to call when the success.
    /// </summary>
    /// <value>The on success.</value>
    public System.Action onSuccess { get; private set; }
    /// <summary>
    /// This stores the callback to call when the failure.
    /// </summary>
    /// <value>The on failure.</value>
    public System.Action onFailure { get; private set; }
    /// <summary>
    /// Gets a value indicating whether this <see cref="NonStoreRequest"/> is done.
    /// </summary>
    /// <value><c>true</c> if is done; otherwise, <c>false</c>.</value>
    public bool isDone { get; private set; }
    /// <summary>
    /// Gets a value indicating whether the request is successful.
    /// </summary>
    /// <value><c>true</c> if result; otherwise, <c>false</c>.</value>
    public bool result { get; private set; }

    /// <summary>
    /// private of remained currency to use for calculation
    /// </summary>
    private int remains;
    /// <summary>
    /// private of the missing currency to use for calculation
    /// </summary>
    private int missing;
    /// <summary>
    /// private of the required gems to use for calculation
    /// </summary>
    private int reqGems;

    /// <summary>
    /// Initializes a new instance of the <see cref="NonStoreRequest"/> class.
    /// </summary>
    /// <param name="currencyId">Currency identifier.</param>
    /// <param name="price">Price.</param>
    /// <param name="onSuccess">On success.</param>
    /// <param name="onFailure">On failure.</param>
    public NonStoreRequest(string currencyId, int price, System.Action onSuccess = null, System.Action onFailure = null) {
        this.currencyId = currencyId;
        this.price = price;
        this.onSuccess = onSuccess;
        this.onFailure = onFailure;
        isDone = false;
        result = false;
    }

    /// <summary>
    /// Buy the currency.
    /// </summary>
    public void Buy() {
        // Only these two currency ids do anything; any other id leaves the request not done and
        // calls neither callback.
        if (currencyId.Equals("currency_coin")) {
            BuyCoin(price);
        } else if (currencyId.Equals("currency_gem")) {
            BuyGem(price);
        }
    }

    /// <summary>
    /// Buys the coin.
    /// </summary>
    /// <param name="price">Price.</param>
    private void BuyCoin(int price) {
        if (isDone) {
            return;
        }
        // The success callback runs before the coins are deducted, so code inside it still sees
        // the old balance.
        if (Store.coin >= price) {
            if (onSuccess != null) {
                onSuccess();
            }
            Store.AddCoin(-price);
            result = true;
            isDone = true;
        } else {
            remains = Store.coin;
            // Only the shortfall is priced in gems: with 300 coins and a price of 1000, 700 coins
            // are converted and the 300 on hand are spent afterwards.
            missing = price - remains;
            reqGems = Store.ConvertToGem(missing);
            UIController.Instance.ShowGemConfirmation(Localization.Get("general.label.NotEnoughCoin"), Localization.Get("general.label.BuyWithGem"), missing.ToString("#,0"), reqGems.ToString("#,0"), BuyCoinGem, CancelBuy);
        }
    }

    /// <summary>
    /// Buys the gem.
    /// </summary>
    /// <param name="price">Price.</param>
    private void BuyGem(int price) {
        if (isDone) {
            return;
        }
        if (Store.gem >= price) {
            if (onSuccess != null) {
                onSuccess();
            }
            Store.AddGem(-price);
            result = true;
            isDone = true;
        } else {
            UIController.Instance.ShowConfirmation(Localization.Get("general.label.NotEnoughGem"), Localization.Get("general.label.BuyMoreGem"), OpenGemShop, CancelBuy);
        }
    }

    /// <summary>
    /// Buys the coin gem.
    /// </summary>
    private void BuyCoinGem() {
        // This spends the gems through the normal gem path, so onSuccess fires here, and a gem
        // shortfall at this point opens the gem shop instead.
        BuyGem(reqGems);
        if (isDone && result) {
            // The coins on hand are removed only after the gems are paid, covering the rest of the
            // price.
            Store.AddCoin(-remains);
            Coroutiner.WaitAndDo(0.5f, () => {
                WelleFen.RecordGemSpend("spend_type_convert", reqGems, Store.gem);
            });
        }
    }

    /// <summary>
    /// Continues the gem purchase.
    /// </summary>
    private void ContinueGemPurchase() {
        if (currencyId.Equals("currency_coin")) {
            BuyCoinGem();
        } else if (currencyId.Equals("currency_gem")) {
            BuyGem(price);
        }
    }

    /// <summary>
    /// Opens the gem shop.
    /// </summary>
    private void OpenGemShop() {
        GameObject shop = UIController.Instance.OpenShop(false, false, false, "gem_source_not_enough");
        ShopDialog dialog = shop.GetComponent<ShopDialog>();
        // Both the shop's status callback and its destruction retry the purchase. The isDone check
        // stops a second charge once one attempt succeeds.
        dialog.onOpenGem += status => {
            if (status == false) {
                ContinueGemPurchase();
            }
        };
        ObjectNotifier notifier = shop.AddComponent<ObjectNotifier>();
        notifier.onDestroyDelegate = ContinueGemPurchase;
    }

    /// <summary>
    /// Cancels the buy.
    /// </summary>
    private void CancelBuy() {
        // Cancelling marks the request done, so every later Buy call does nothing.
        result = false;
        isDone = true;
        if (onFailure != null) {
            onFailure();
        }
    }
}
