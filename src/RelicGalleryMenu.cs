/*
 * Shows every relic as a grid of toggles, with locked relics tinted black, and a detail panel for
 * the relic that is selected. Each load resets selectedRelic, builds buttons from
 * RelicManager.GetAllRelics, and then selects the first enabled button. OnDisable recycles all
 * buttons and clears both maps, so each opening spawns the buttons again. Selecting a relic marks
 * it viewed, asks UIController to recheck the new-relic state and hides that button's
 * notification. The loading object stays on while either coroutine runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RelicGalleryMenu : BaseMenu {
	public UIGrid grid;
	public GameObject template;
	public float iconScale;

	public UI2DSprite relicIcon;
	public float relicIconScale;
	public DiscreteBar relicStar;
	public UILabel relicName;
	public UILabel relicDesc;

	public GameObject loading;

	Transform gridTransform;
	Dictionary<int, UIToggle> btnMap;
	Dictionary<UIToggle, RelicData> relicMap;

	RelicData selectedRelic;

	void Awake() {
		gridTransform = grid.transform;
		btnMap = new Dictionary<int, UIToggle>();
		relicMap = new Dictionary<UIToggle, RelicData>();
	}

	protected override IEnumerator LoadMenu() {
		selectedRelic = null;
		
		UpdateSelectionPanel();
		yield return StartCoroutine(base.LoadMenu());
	}

	protected override void OnDisable() {
		base.OnDisable();

		foreach(UIToggle btn in btnMap.Values) {
			// Buttons go back to the pool, and both maps are cleared so the next
			// CreateSelectButton spawns a new button instead of finding a recycled one.
			btn.gameObject.Recycle();
		}
		btnMap.Clear();
		relicMap.Clear();
	}

	public override void RespondToBackButton() {
		ApplicationController.Instance.GoToMenu("Almanac");
	}

	void UpdateSeenStatus(RelicData relic) {
		UIToggle btn = btnMap[relic.id];
		GameObject notif = btn.transform.Find("Notification").gameObject;

		// The badge shows only for a relic that is unlocked and not yet seen; a locked relic never
		// shows one.
		NGUITools.SetActive(notif, RelicManager.IsUnlocked(relic) && !RelicManager.IsSeen(relic));
	}

	void CreateSelectButton(RelicData relic) {
		UIToggle btn;
		Transform trans;
		if (btnMap.ContainsKey(relic.id)) {
			btn = btnMap[relic.id];
			trans = btn.transform;
		}
		else {
			btn = template.Spawn(gridTransform.position).GetComponent<UIToggle>();
			trans = btn.transform;
			trans.parent = gridTransform;
			trans.localScale = new Vector3(1, 1, 1);
			
			btn.name = relic.id.ToString("00000");
			NGUITools.SetActive(btn.gameObject, true);
			
			btnMap.Add(relic.id, btn);
			relicMap.Add(btn, (RelicData)relic);
		}
		NGUITools.SetActive(btn.gameObject, true);
		grid.Reposition();

		UI2DSprite sprite = trans.Find("Icon").GetComponent<UI2DSprite>();
		sprite.sprite2D = relic.icon;
		sprite.MakePixelPerfect();
		sprite.cachedTransform.localScale = new Vector3(iconScale, iconScale, 1);

		if (RelicManager.IsUnlocked(relic)) {
			sprite.color = Color.white;
		}
		else {
			// The black tint turns a locked relic's icon into a silhouette.
			sprite.color = Color.black;
		}

		UpdateSeenStatus(relic);
	}

	IEnumerator UpdateSelectionPanelCo() {
		NGUITools.SetActive(loading, true);
		yield return null;
		
		Dictionary<int, RelicData> allRelics = RelicManager.GetAllRelics();
		foreach(RelicData relic in allRelics.Values) {
			CreateSelectButton(relic);
		}
		
		NGUITools.SetActive(loading, false);
		// LoadMenu has just reset selectedRelic, so on opening this picks the first toggle whose
		// component is enabled, in btnMap's enumeration order.
		if (selectedRelic == null) {
			foreach(UIToggle btn in btnMap.Values) {
				if(btn.enabled) {
					Select(btn);
					break;
				}
			}
		}
	}

	void UpdateSelectionPanel() {
		StartCoroutine(UpdateSelectionPanelCo());
	}

	IEnumerator UpdateInfoPanelCo() {
		NGUITools.SetActive(loading, true);
		yield return null;
		
		// A locked relic shows the same empty panel as no selection.
		if (selectedRelic == null || !RelicManager.IsUnlocked(selectedRelic)) {
			relicIcon.sprite2D = null;
			relicStar.value = 0;
			relicName.text = String.Empty;
			relicDesc.text = String.Empty;
		}
		else {
			relicIcon.sprite2D = selectedRelic.icon;
			relicIcon.MakePixelPerfect();
			relicIcon.cachedTransform.localScale = new Vector3(relicIconScale, relicIconScale, 1);
			// The gallery shows the top star value, 5, and the 5-star description whatever the
			// player owns.
			relicStar.value = 5;
			relicName.text = selectedRelic.name;
			relicDesc.text = selectedRelic.GetDescription(5);
		}
		
		NGUITools.SetActive(loading, false);
	}

	void UpdateInfoPanel() {
		StartCoroutine(UpdateInfoPanelCo());
	}

	public void Select(UIToggle sender) {
		foreach(UIToggle btn in btnMap.Values) {
			btn.value = (btn == sender);
		}

		relicMap.TryGetValue(sender, out selectedRelic);
		// View runs before UpdateSeenStatus, so IsSeen already reports true and the notification
		// badge is hidden.
		RelicManager.View(selectedRelic);
		UIController.Instance.CheckAvailableNewRelic();

		UpdateSeenStatus(selectedRelic);
		UpdateInfoPanel();
	}
}
