/*
 * Shows a one-time store offer and closes itself once that item is bought. Enter takes either the
 * item or an item id as its first argument. When no item is held, it looks the id up in the store.
 * It fills the name and description and subscribes to the purchase-complete event. Close
 * unsubscribes before exiting.
 */
using System;
using Soomla;
using Soomla.Store;

public class OneTimeOfferDialog : BaseMenu
{
	public UILabel	offerName;
	public UILabel	offerMsg;

	public string offerId; 
	
	private PurchasableVirtualItem pvi;
	
	/// <summary>
	/// Back asks for confirmation instead of closing at once.
	/// </summary>
	public override void RespondToBackButton() {
		Later();
	}
	
	private void CheckPurchase(string itemId) {
		if (pvi.ItemId.Equals(itemId)) {
			Close ();
		}
	}

	public override void Enter(Action callback = null, params object[] o) {
		if (o != null && o.Length > 0) {
			if (o[0] is PurchasableVirtualItem) {
				pvi = (PurchasableVirtualItem)o[0];
			} else if (o[0] is string) {
				offerId = (string)o[0];
			}
		}
		
		// pvi keeps its value between entries, so the store lookup runs only when no item is held.
		// Either an item or a non-empty id must be available, because the labels read from pvi.
		if (pvi == null && offerId != null && !offerId.Equals(string.Empty)) {
			pvi = (PurchasableVirtualItem)Store.Get(offerId);
		}
		
		offerName.text 	= pvi.Name;
		offerMsg.text 	= pvi.Description;
		
		Fentaza.Framework.FentazaSDK.InAppPurchase.onPurchaseComplete += CheckPurchase;
		
		Enter(callback);
	}
	
	public override void Close () {
		Fentaza.Framework.FentazaSDK.InAppPurchase.onPurchaseComplete -= CheckPurchase;
		
		base.Exit();
	}
	
	public void Buy() {
		pvi.Buy(string.Empty);
	}	

	public void Later() {
		UIController.Instance.ShowConfirmation(
			Localization.Get("dialog.message.AreYouSure"), 
			Localization.Get("general.dialog.message.OneTimeWarning"), 
			Close,null); 	
	}
}
