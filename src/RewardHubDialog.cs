using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Hosts the reward sub-menus: a tab toggle swaps in its paired prefab under menuRoot, and the
/// daily-bonus and free-chest markers follow UIController. LoadMenu sets the markers from the
/// current flags before subscribing. OnDisable unsubscribes before the base call, so the handlers
/// do not outlive the dialog.
/// </summary>
public class RewardHubDialog : BaseMenu {
	[Serializable]
	public class ButtonMenuPair {
		public UIToggle button;
		public GameObject menu;
	}

	public ButtonMenuPair[] rewardMenuList;
	public Transform menuRoot;

	public GameObject dailyBonusMarker;
	public GameObject freeChestMarker;

	/// <summary>
	/// The spawned sub-menu, recycled before another one is spawned.
	/// </summary>
	GameObject _currentMenu = null;

	protected override IEnumerator LoadMenu() {
		UpdateDailyBonusMarker(UIController.Instance.isDailyBonusAvailable);
		UpdateFreeChestMarker(UIController.Instance.isFreeChestAvailable);

		UIController.Instance.onDailyBonusAvailable += UpdateDailyBonusMarker;
		UIController.Instance.onFreeChestAvailable += UpdateFreeChestMarker;

		yield return StartCoroutine(base.LoadMenu());
	}

	protected override void OnDisable() {
		UIController.Instance.onDailyBonusAvailable -= UpdateDailyBonusMarker;
		UIController.Instance.onFreeChestAvailable -= UpdateFreeChestMarker;

		base.OnDisable();
	}

	void UpdateDailyBonusMarker(bool isDailyBonusAvailable) {
		// The null check lets either marker be left unassigned.
		if(dailyBonusMarker != null) {
			NGUITools.SetActive(dailyBonusMarker, isDailyBonusAvailable);
		}
	}

	void UpdateFreeChestMarker(bool isFreeChestAvailable) {
		if(freeChestMarker != null) {
			NGUITools.SetActive(freeChestMarker, isFreeChestAvailable);
		}
	}

	public void Select(UIToggle sender) {
		if(_currentMenu != null) {
			// The previous sub-menu returns to the pool before the new one is spawned.
			_currentMenu.Recycle();
		}

		foreach(ButtonMenuPair p in rewardMenuList) {
			// Buttons are matched by reference against the pressed toggle.
			if(p.button == sender) {
				p.button.value = true;
				_currentMenu = p.menu.Spawn(menuRoot.position);
				_currentMenu.transform.parent = menuRoot;
				_currentMenu.transform.localScale = Vector3.one;
				NGUITools.SetActive(_currentMenu, true);
			}
		}
	}
}
