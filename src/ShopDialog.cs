/*
 * Shop dialog with three tabs: gem currency packs, relic chests and time-limited bundles. Enter
 * reads optional arguments, may freeze Time.timeScale, picks a tab, fills all three sections
 * through UpdateAll and subscribes to purchase completion, which refreshes everything again. Gem
 * and bundle panels are spawned once per item id and cached, so later refreshes only rewrite their
 * contents. Each buy button GameObject is mapped to the item it shows, so Buy and BuyBundle can
 * resolve the clicked button. OnDestroy unsubscribes, restores the time scale and asks
 * UIController to recheck relic availability.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Fentaza.Framework;
using FentazaSDK=Fentaza.Framework.FentazaSDK;


using ProtoBuf;

public class ShopDialog : BaseMenu
{
    public UIToggle gemTab;
    public UIToggle chestTab;
    public UIToggle bundTab;

    public UIButton chestTabBtn;
    public UIButton bundTabBtn;

    public UIGrid gemGrid;
    public GameObject gemTemplate;

    public GameObject loading;

    public TutorialModule module;

    public UILabel normalPrice;
    public GameObject normalDiscPanel;
    public UILabel normalDiscLabel;
    public UILabel pandoraPrice;
    public GameObject pandoraDiscPanel;
    public UILabel pandoraDiscLabel;
    public UILabel titanPrice;
    public GameObject titanDiscPanel;
    public UILabel titanDiscLabel;

    public Color normalCol;
    public Color promoCol;

    public UIGrid bundleGrid;
    public GameObject bundleTemplate;

    /// <summary>
    /// Spawned gem panels keyed by pack id; reused on every refresh so each id gets only one panel.
    /// </summary>
    Dictionary<int, GameObject> gemPanelCache;
    /// <summary>
    /// Maps each gem panel's BuyBtn to the pack it currently shows. Buy looks up the clicked button
    /// here, so the entry must be written before that button is used.
    /// </summary>
    Dictionary<GameObject, CurrencyPack> gemMap;

    /// <summary>
    /// Bundle panels keyed by bundle id; BundleMap below plays the same role for BuyBundle.
    /// </summary>
    Dictionary<int, GameObject> bundlePanelCache;
    Dictionary<GameObject, BundlePack> bundleMap;

    /// <summary>
    /// Read from Enter's first argument. When true, Enter freezes time and OnDestroy restores
    /// originalTimeScale.
    /// </summary>
    bool pauseBackground;
    float originalTimeScale;

	/// <summary>
	/// Passed to Store.Buy with every gem and bundle purchase; stays unset unless Enter receives a
	/// fourth argument.
	/// </summary>
	string shopSource;

    public event Action<bool> onOpenGem;
    public event Action<bool> onOpenChest;

    /// <summary>
    /// The caches must exist before Enter triggers UpdateAll.
    /// </summary>
    void Awake()
    {
        gemPanelCache = new Dictionary<int, GameObject>();
        gemMap = new Dictionary<GameObject, CurrencyPack>();

        bundlePanelCache = new Dictionary<int, GameObject>();
        bundleMap = new Dictionary<GameObject, BundlePack>();
    }

    void OnDestroy()
    {
        // Unsubscribes so purchases that complete after the dialog is gone no longer call into it.
        FentazaSDK.InAppPurchase.onPurchaseComplete -= OnPurchaseComplete;

        if (pauseBackground)
        {
            Time.timeScale = originalTimeScale;
        }

        //Check new relic purchases
        UIController.Instance.CheckAvailableNewRelic();
    }

    /// <summary>
    /// Reuses the cached panel for the pack id or spawns, parents and names a new one. It then
    /// fills in the name, icon, description, price and promotion badge and records the buy button.
    /// The grid and template arguments are used only when spawning; the cache is always
    /// gemPanelCache. Yields spread the spawn work over frames.
    /// </summary>
    IEnumerator CreatePanel(CurrencyPack item, UIGrid grid, GameObject template)
    {
        GameObject panel;

        if (gemPanelCache.ContainsKey(item.id))
        {
            panel = gemPanelCache[item.id];
        }
        else
        {
            panel = template.Spawn(grid.transform.position);
            yield return null;

            panel.transform.parent = grid.transform;
            panel.transform.localScale = new Vector3(1, 1, 1);
            // Zero-padded id: for example, id 42 gives "item00042", so names compare in id order
            // for ids up to 99999.
            panel.name = "item" + item.id.ToString("00000");

            NGUITools.SetActive(panel, true);

            gemPanelCache.Add(item.id, panel);
            yield return null;
        }

        panel.transform.Find("Name").GetComponent<UILabel>().text = item.name;
        UI2DSprite icon = panel.transform.Find("Icon").GetComponent<UI2DSprite>();
        icon.sprite2D = ResourceManager.Load<Sprite>(item.icon);
        icon.MakePixelPerfect();
        panel.transform.Find("Description").GetComponent<UILabel>().text = item.description;

        GameObject buyBtn = panel.transform.Find("BuyBtn").gameObject;
        var priceLabel = buyBtn.transform.Find("Price").GetComponent<UILabel>();
        priceLabel.text = item.price_string;

        Promotion promotion = Store.GetPromotion(item);

        Transform discPanel = panel.transform.Find("DiscPanel");
        if (promotion == null)
        {
            NGUITools.SetActive(discPanel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(discPanel.gameObject, true);
            var discLabel = discPanel.Find("Label").GetComponent<UILabel>();
            // invValue is the inverse of the bonus factor. For invValue 0.8, 1/0.8 - 1 = 0.25,
            // which is shown as "+25% more Gems".
            discLabel.text = "+" + Mathf.RoundToInt((1.0f / promotion.invValue - 1.0f) * 100).ToString() + "% more Gems";
        }

        // The indexer overwrites an existing entry, so refreshing a cached panel only updates its
        // mapping.
        gemMap[buyBtn] = item;
    }

    /// <summary>
    /// Shows the loading indicator only if the gem tab is selected. Builds the panels one at a
    /// time, waits for each and repositions the grid after each, then hides the indicator.
    /// </summary>
    IEnumerator UpdateProductCo(CurrencyPack[] currencyPacks)
    {
        NGUITools.SetActive(loading, this.gemTab.value);

        foreach (var pack in currencyPacks)
        {
            // StartCoroutine does not run on an inactive GameObject, so the shared Coroutiner
            // hosts the panel work while the dialog is hidden.
            if (gameObject.activeInHierarchy)
            {
                yield return StartCoroutine(CreatePanel(pack, gemGrid, gemTemplate));
            }
            else
            {
                yield return Coroutiner.StartCoroutineDelegate(CreatePanel(pack, gemGrid, gemTemplate));
            }

            gemGrid.Reposition();
        }

        NGUITools.SetActive(loading, false);
    }

    /// <summary>
    /// Callback for Store.GetCurrencyPacksAsync. The same active check decides which runner hosts
    /// the whole refresh.
    /// </summary>
    void UpdateProduct(CurrencyPack[] currencyPacks)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(UpdateProductCo(currencyPacks));
        }
        else
        {
            Coroutiner.StartCoroutineDelegate(UpdateProductCo(currencyPacks));
        }
    }

    /// <summary>
    /// Indices 0, 1 and 2 select the normal, pandora and titan chests. The price text is the same
    /// in both branches. A promotion only switches the label to promoCol without a gradient and
    /// shows the discount badge.
    /// </summary>
    void UpdateChestPrice()
    {
        var normalPromo = RelicManager.GetPromotion(0);
        var pandoraPromo = RelicManager.GetPromotion(1);
        var titanPromo = RelicManager.GetPromotion(2);

        if (normalPromo == null)
        {
            normalPrice.text = RelicManager.GetPromoPrice(0).ToString();
            normalPrice.color = normalCol;
            normalPrice.applyGradient = true;
            NGUITools.SetActive(normalDiscPanel, false);
        }
        else
        {
            normalPrice.text = RelicManager.GetPromoPrice(0).ToString();
            normalPrice.color = promoCol;
            normalPrice.applyGradient = false;
            NGUITools.SetActive(normalDiscPanel, true);

            // value is a fraction: for example, 0.5 shows "-50%".
            normalDiscLabel.text = "-" + (normalPromo.value * 100).ToString() + "%";
        }

        if (pandoraPromo == null)
        {
            pandoraPrice.text = RelicManager.GetPromoPrice(1).ToString();
            pandoraPrice.color = normalCol;
            pandoraPrice.applyGradient = true;
            NGUITools.SetActive(pandoraDiscPanel, false);
        }
        else
        {
            pandoraPrice.text = RelicManager.GetPromoPrice(1).ToString();
            pandoraPrice.color = promoCol;
            pandoraPrice.applyGradient = false;
            NGUITools.SetActive(pandoraDiscPanel, true);

            pandoraDiscLabel.text = "-" + (pandoraPromo.value * 100).ToString() + "%";
        }

        if (titanPromo == null)
        {
            titanPrice.text = RelicManager.GetPromoPrice(2).ToString();
            titanPrice.color = normalCol;
            titanPrice.applyGradient = true;
            NGUITools.SetActive(titanDiscPanel, false);
        }
        else
        {
            titanPrice.text = RelicManager.GetPromoPrice(2).ToString();
            titanPrice.color = promoCol;
            titanPrice.applyGradient = false;
            NGUITools.SetActive(titanDiscPanel, true);

            titanDiscLabel.text = "-" + (titanPromo.value * 100).ToString() + "%";
        }
    }

    /// <summary>
    /// Unlike gem panels, bundle panels are activated on every call, because UpdateBundle hides all
    /// cached panels first. The icon loads asynchronously into the UITexture. The countdown is
    /// bundle.expire minus the server time converted by DateTimeUtil.ToUnix, so expire must use
    /// that same scale.
    /// </summary>
    IEnumerator CreateBundlePanel(BundlePack bundle)
    {
        GameObject panel;

        if (bundlePanelCache.ContainsKey(bundle.id))
        {
            panel = bundlePanelCache[bundle.id];
        }
        else
        {
            panel = bundleTemplate.Spawn(bundleGrid.transform.position);
            panel.transform.parent = bundleGrid.transform;
            panel.transform.localScale = new Vector3(1, 1, 1);
            panel.name = "item" + bundle.id.ToString("00000");

            bundlePanelCache.Add(bundle.id, panel);

            yield return null;
        }

        NGUITools.SetActive(panel, true);

        var icon = panel.transform.Find("Icon").GetComponent<UITexture>();
        ImageLoader.LoadAsync(bundle.icon, null, icon);

        var cdl = panel.transform.Find("Timer").GetComponent<CountDownLabel>();
        var now = ApplicationController.Instance.GetBackendService().ServerTime;
        var nowDT = DateTimeUtil.ToUnix(now);
        // A bundle whose expiry has passed gives a negative duration.
        cdl.duration = (float)(bundle.expire - nowDT);

        GameObject buyBtn = panel.transform.Find("BuyBtn").gameObject;
        var priceLabel = buyBtn.transform.Find("Price").GetComponent<UILabel>();
        priceLabel.text = bundle.price_string;

        bundleMap[buyBtn] = bundle;
    }

    /// <summary>
    /// Waits a frame and hides every cached bundle panel. It then re-shows and fills only the
    /// bundles that Store reports as active, so expired bundles stay hidden without being
    /// destroyed.
    /// </summary>
    IEnumerator UpdateBundle()
    {
        yield return null;

		foreach(var panel in bundlePanelCache.Values)
		{
            NGUITools.SetActive(panel, false);
		}

        var activeBundles = Store.GetActiveBundle();

        foreach(var bundle in activeBundles)
        {
            yield return StartCoroutine(CreateBundlePanel(bundle));
            bundleGrid.Reposition();
        }

        bundleGrid.Reposition();
    }

    /// <summary>
    /// Refreshes all three tabs. Gem packs arrive asynchronously through UpdateProduct, while chest
    /// prices are set immediately.
    /// </summary>
    void UpdateAll()
    {
        Store.GetCurrencyPacksAsync(UpdateProduct);
        UpdateChestPrice();
        // This runs on this component's StartCoroutine, so UpdateAll needs the dialog to be
        // active.
        StartCoroutine(UpdateBundle());
    }

    /// <summary>
    /// Any completed purchase, whatever its item id, refreshes the whole shop.
    /// </summary>
    void OnPurchaseComplete(string itemId)
    {
        UpdateAll();
    }

    /// <summary>
    /// Forwards the tab toggle state to onOpenGem subscribers; OnOpenChest does the same for
    /// chests.
    /// </summary>
    public void OnOpenGem(bool status)
    {
        if (onOpenGem != null)
        {
            onOpenGem(status);
        }
    }

    public void OnOpenChest(bool status)
    {
        if (onOpenChest != null)
        {
            onOpenChest(status);
        }
    }

	/// <summary>
	/// The optional positional arguments are o[0] to pause the background, o[1] to open the chest
	/// tab, o[2] to open the bundle tab and o[3] the purchase source string. Each is read only if
	/// present. A requested tab opens only when its button is enabled; otherwise the gem tab opens,
	/// and chest wins over bundle when both are set.
	/// </summary>
	public override void Enter(Action callback=null, params object[] o)
	{
        if(o.Length > 0) pauseBackground = (bool)o[0];

        bool openChest = false;
        if(o.Length > 1) openChest = (bool)o[1];

        bool openBundle = false;
        if (o.Length > 2) openBundle = (bool)o[2];

        if (o.Length > 3) shopSource = (string)o[3];

        if (pauseBackground)
        {
            // Saved before freezing, so OnDestroy can restore the exact previous scale rather than
            // 1.
            originalTimeScale = Time.timeScale;
            Time.timeScale = 0.0f;
        }

        if (openChest && chestTabBtn.isEnabled)
        {
            chestTab.value = true;
        }
        else if (openBundle && bundTabBtn.isEnabled)
        {
            bundTab.value = true;
        }
        else
        {
            gemTab.value = true;
        }

        UpdateAll();

        FentazaSDK.InAppPurchase.onPurchaseComplete += OnPurchaseComplete;

        Enter(callback);
	}

    public void ShowGemTab()
    {
		gemTab.value = true;
    }

    public void ShowChestTab()
    {
		chestTab.value = true;
    }

    public void ShowBundleTab()
    {
        bundTab.value = true;
    }

    public void GetFreeGem()
    {
        Store.GetFreeGem();
    }

    public void Buy(GameObject source)
    {
        Store.Buy(gemMap[source], shopSource);
    }

    public void BuyBundle(GameObject source)
    {
        Store.Buy(bundleMap[source], shopSource);
    }

    /// <summary>
    /// Passes true while the tutorial module is unfinished, so RelicManager is told the purchase
    /// happens during the tutorial.
    /// </summary>
    public void BuyNormal()
    {
        RelicManager.BuyNormal(!module.IsDone);
    }

    public void BuyPandora()
    {
        RelicManager.BuyPandora();
    }

    public void BuyTitan()
    {
        RelicManager.BuyTitan();
    }

    /// <summary>
    /// These four methods buy the reserved Android test product ids to simulate purchase outcomes,
    /// with no source.
    /// </summary>
    public void TestBuySuccess()
    { 
        Store.Buy("android.test.purchased", null);
    }

    public void TestBuyFailed()
    {
        Store.Buy("android.test.canceled", null);
    }

    public void TestBuyRefund()
    {
        Store.Buy("android.test.refunded", null);
    }

    public void TestBuyUnavailable()
    {
        Store.Buy("android.test.item_unavailable", null);
    }
}
