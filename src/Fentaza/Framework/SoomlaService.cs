using System;
using System.Collections;
using Fentaza.Framework;
using Soomla.Store;

// The game's store service behind FentazaSDK.Instance.iapService: Soomla's store filled from the
// game's StoreAsset. Real-money purchases go to the market, which answers on a later frame.
public class SoomlaService : IIAPService
{
	public event FentazaSDKDelegate.IAPPurchaseCompleteHandler onPurchaseComplete;

	public event FentazaSDKDelegate.IAPPurchaseFailedHandler onPurchaseFailed;

	public event FentazaSDKDelegate.IAPinitCompleteHandler onInitComplete;

	public event FentazaSDKDelegate.IAPRestoreCompleteHandler onRestoreComplete;

	public event FentazaSDKDelegate.IAPFakePurchaseHandler onFakePurchase;

	public event Action<int, int> onCoinChanged;

	public event Action<int, int> onGemChanged;

	public event Action onCharacterUnlocked;

	public event Action onSkinUnlocked;

	public bool isIAPready { get; private set; }

	public bool isIAPinProcess { get; private set; }

	[Inject]
	public IRoutineRunner routineRunner { get; set; }

	// Paired with Destroy, which the SDK's context calls when its root goes. A second Init first
	// undoes the first, so Store.Init is never doubled.
	public void Init()
	{
		Destroy();
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += OnGoodBalanceChanged;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
		SoomlaStore.Initialize(new StoreAsset());
		Store.Init();
		routineRunner.StartCoroutine(ReportInit());
	}

	// As with a store's own init, the answer comes on a later frame.
	IEnumerator ReportInit()
	{
		yield return null;
		isIAPready = true;
		if (onInitComplete != null)
			onInitComplete(true);
	}

	public void Destroy()
	{
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged -= OnGoodBalanceChanged;
		StoreEvents.OnMarketPurchase -= OnMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
		Store.Destroy();
		isIAPready = false;
	}

	// A price in coins or gems is paid at once (or InsufficientFundsException, which Store.Buy
	// shows); a market price waits for the market's answer.
	public void Purchase(string itemID)
	{
		PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemID);
		isIAPinProcess = item.PurchaseType is PurchaseWithMarket;
		item.Buy(string.Empty);
	}

	void OnMarketPurchase(PurchasableVirtualItem item, string payload)
	{
		isIAPinProcess = false;
		if (onPurchaseComplete != null)
			onPurchaseComplete(item.ItemId);
	}

	void OnMarketPurchaseCancelled(PurchasableVirtualItem item)
	{
		isIAPinProcess = false;
		if (onPurchaseFailed != null)
			onPurchaseFailed(item.ItemId);
	}

	void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int added)
	{
		Action<int, int> handler = currency.ItemId == StoreAsset.CURRENCY_COIN_ID ? onCoinChanged : onGemChanged;
		if (handler != null)
			handler(balance, added);
	}

	// Characters and skins are the store's lifetime goods; a given one opens the padlocks of the
	// skins now owned.
	void OnGoodBalanceChanged(VirtualGood good, int balance, int added)
	{
		if (!(good is LifetimeVG) || added <= 0)
			return;
		CharacterManager.UnlockOwnedSkins();
		bool isCharacter = Array.Exists(CharacterManager.GetAllCharacters(), c => c.storeId == good.ItemId);
		Action handler = isCharacter ? onCharacterUnlocked : onSkinUnlocked;
		if (handler != null)
			handler();
	}

	public void Restore()
	{
		if (onRestoreComplete != null)
			onRestoreComplete(false);
	}

	public string GetLocalizedPrice(string itemID)
	{
		return string.Empty;
	}
}
