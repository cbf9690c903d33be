using System;
using System.Collections;
using Fentaza.Framework;

// The game's store service behind FentazaSDK.Instance.iapService. No store is connected yet: init
// reports the market as not ready and no purchase ever succeeds.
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

	public void Init()
	{
		isIAPready = false;
		routineRunner.StartCoroutine(ReportInit());
	}

	// As with a store's own init, the answer comes on a later frame.
	IEnumerator ReportInit()
	{
		yield return null;
		if (onInitComplete != null)
			onInitComplete(false);
	}

	public void Destroy()
	{
	}

	public void Purchase(string itemID)
	{
		if (onPurchaseFailed != null)
			onPurchaseFailed(itemID);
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
