/*
 * Drives the main menu hub. It shows or hides badge markers on menu buttons from UIController's
 * availability flags, and routes button presses to menus, shop, dialogs, back navigation and quit.
 * OnEnable reads each flag once so the markers are right at once, then subscribes to the matching
 * UIController events. OnDisable removes the same handlers, so every subscription added there must
 * have a matching removal. The almanac and reward markers each depend on two flags. Each
 * single-flag handler re-reads the other flag from UIController before it recomputes the marker.
 */
using UnityEngine;

public class MenuHub : MonoBehaviour, IBackButtonResponder {
	/// <summary>
	/// Every marker is optional: each update method skips a marker that is null.
	/// </summary>
	public GameObject almanacMarker;
	public GameObject freeBlessingMarker;
	public GameObject characterMarker;
	public GameObject chestStashMarker;
	public GameObject newSlotMarker;
	public GameObject rewardMarker ;
	
	/// <summary>
	/// Its IsDone gates the reward marker. It is read without a null check, so it must be assigned
	/// whenever rewardMarker is.
	/// </summary>
	public TutorialModule module;
	
	/// <summary>
	/// Back transitions this out only when it is assigned.
	/// </summary>
	public GameObject topPanel;
	public GameObject chestStash;
	
	#region IBackButtonResponder implementation
	public GameObject responderObject      { get { return gameObject; } } 
	public int depth                       { get; set; }

	private void OnEnable() {
		// The title is reset on every enable, so it holds whenever the hub reappears.
		TopPanel.title = Localization.Get("general.title.Menu");
		
		UpdateAlmanacMarker(UIController.Instance.availableAlmanac, UIController.Instance.isNewRelicAvailable);
		UpdateSpinMarker(UIController.Instance.isSpinAvailable);
		
		UpdateUpgradesMarker(UIController.Instance.availableUpgrades);
		UpdateChestStashMarker(UIController.Instance.isStashAvailable);
		UpdateNewSlotMarker(UIController.Instance.isNewSlotAvailable);
		
		UpdateRewardMarker(UIController.Instance.isDailyBonusAvailable,UIController.Instance.isFreeChestAvailable);
		
		// Register Events
		UIController.Instance.onAlmanacAvailable 			+= UpdateBestiaryMarker;
		UIController.Instance.onNewRelicAvailable 			+= UpdateNewRelicMarker;
		UIController.Instance.onSpinAvailable 	 			+= UpdateSpinMarker;
		UIController.Instance.onUpgradesAvailable 			+= UpdateUpgradesMarker;
		UIController.Instance.onStashAvailable 				+= UpdateChestStashMarker;
		UIController.Instance.onNewSlotAvailable 			+= UpdateNewSlotMarker;
		UIController.Instance.onDailyBonusAvailable 		+= UpdateDailyBonusMarker;
		UIController.Instance.onFreeChestAvailable 			+= UpdateFreeChestMarker;
		
		// Register for back button
		UIController.Instance.RegisterResponder(this);
	}
	
	private void OnDisable() {		
		UIController.Instance.onAlmanacAvailable 			-= UpdateBestiaryMarker;
		UIController.Instance.onNewRelicAvailable 			-= UpdateNewRelicMarker;
		UIController.Instance.onSpinAvailable 	 			-= UpdateSpinMarker;
		UIController.Instance.onUpgradesAvailable 			-= UpdateUpgradesMarker;
		UIController.Instance.onStashAvailable 				-= UpdateChestStashMarker;
		UIController.Instance.onNewSlotAvailable 			-= UpdateNewSlotMarker;
		UIController.Instance.onDailyBonusAvailable 		-= UpdateDailyBonusMarker;
		UIController.Instance.onFreeChestAvailable 			-= UpdateFreeChestMarker;
		
		// Unregister for back button
		UIController.Instance.RemoveResponder(this);
	}
	
	public void RespondToBackButton() {
		Back();
	}
	#endregion
	
	#region Marker behavior
	/// <summary>
	/// Handles the almanac-count event by pairing the new count with the current relic flag.
	/// </summary>
	private void UpdateBestiaryMarker(int availableAlmanac) {
		UpdateAlmanacMarker(availableAlmanac, UIController.Instance.isNewRelicAvailable);
	}

	private void UpdateNewRelicMarker(bool isNewRelicAvailable) {
		UpdateAlmanacMarker(UIController.Instance.availableAlmanac, isNewRelicAvailable);
	}

	/// <summary>
	/// Shown for at least one almanac entry or a new relic. For example, count 0 with relic true
	/// shows it, and count 0 with relic false hides it.
	/// </summary>
	private void UpdateAlmanacMarker(int availableAlmanac, bool isNewRelicAvailable) {
		if (almanacMarker != null) {
			NGUITools.SetActive(almanacMarker, availableAlmanac > 0 || isNewRelicAvailable);
		}
	}

	private void UpdateSpinMarker(bool isSpinAvailable) {
		if (freeBlessingMarker != null) {
			NGUITools.SetActive(freeBlessingMarker, isSpinAvailable);
		}
	}
	
	/// <summary>
	/// A count above zero shows the character marker. Zero or a negative count hides it.
	/// </summary>
	private void UpdateUpgradesMarker(int availableUpgrades) {
		if (characterMarker != null) {
			NGUITools.SetActive(characterMarker, availableUpgrades > 0);
		}
	}
	
	private void UpdateChestStashMarker(bool isStashAvailable) {
		if (chestStashMarker != null) {
			NGUITools.SetActive(chestStashMarker, isStashAvailable);
		}
	}
	
	private void UpdateNewSlotMarker(bool isNewSlotAvailable) {
		if (newSlotMarker != null) {
			NGUITools.SetActive(newSlotMarker, isNewSlotAvailable);
		}
	}
	
	private void UpdateDailyBonusMarker(bool isDailyBonusAvailable) {
		UpdateRewardMarker(isDailyBonusAvailable,UIController.Instance.isFreeChestAvailable);
	}
	
	private void UpdateFreeChestMarker(bool isFreeChestAvailable) {
		UpdateRewardMarker(UIController.Instance.isDailyBonusAvailable,isFreeChestAvailable);
	}
	
	/// <summary>
	/// Shown only if the daily bonus or the free chest is available and the tutorial is done. For
	/// example, bonus true, chest false and tutorial not done hides it.
	/// </summary>
	private void UpdateRewardMarker(bool isDailyBonusAvailable, bool isFreeChestAvailable) {
		if (rewardMarker != null) {
			NGUITools.SetActive(rewardMarker, (isDailyBonusAvailable || isFreeChestAvailable) && module.IsDone );
		}
	}
	#endregion

	#region Button callbacks
	/// <summary>
	/// The menu name is the sender's name minus its first three characters, so a button named
	/// "BtnShop" opens "Shop". A name shorter than three characters makes Substring throw.
	/// </summary>
	public void GoTo(GameObject sender) {
		ApplicationController.Instance.GoToMenu(sender.name.Substring(3));
	}
	
	public void ViewChestInventory() {
		UIController.Instance.Show(chestStash);
	}

	public void ViewShop() {
		UIController.Instance.OpenShop(source:"gem_source_menuhub");
	}

	public void ViewReward() {
		UIController.Instance.OpenReward();
	}

	public void ViewOption() {
		UIController.Instance.ShowOption();
	}

	public void ViewNewsHub() {
		UIController.Instance.ShowNewsHub();
	}

	public void Back() {
		if (topPanel != null) {
			UIController.Instance.TransOut(topPanel);
		}
		// With no previous menu state, the hub falls back to the main menu instead of stepping
		// back.
		if (UIController.Instance.previousState == null) {
			ApplicationController.Instance.MainMenu();
		} else {
			ApplicationController.Instance.Back();
		}
	}

	public void Quit() {
		// Confirming calls Application.Quit. Null is passed as the second callback.
		UIController.Instance.ShowConfirmation(
			Localization.Get("general.label.Quit"),
			Localization.Get("dialog.message.AreYouSure"),
			Application.Quit,null);	
	}
	#endregion
}
