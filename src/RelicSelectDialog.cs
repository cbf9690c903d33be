/*
 * Lets the player choose which owned relic slots fill each of a character's relic positions; the
 * number of positions is the length of toEquipIcon. Enter takes the character and an optional
 * active position. The load builds one toggle per inventory slot, preselects the slots already
 * equipped and recenters on the active one. Picks only change selectedSlot. The info-panel
 * coroutine redraws every position and then hides buttons that share a relic id with the other
 * position. ConfirmEquip writes every position to RelicManager and closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RelicSelectDialog : BaseMenu {
	public UIGrid grid;
	public GameObject template;
	public float iconScale;

	public GameObject buyBtn;
	public UI2DSprite charIcon;
	public GameObject[] cancelBtn;
	public GameObject[] selected;
	public UI2DSprite[] toEquipIcon;
	public float[] toEquipScale;
	public DiscreteBar[] stars;
	public UILabel relicName;
	public UILabel relicDesc;

	Transform gridTransform;
	Dictionary<int, UIToggle> btnMap;
	Dictionary<UIToggle, RelicInventorySlot> slotMap;

	PlayerCharacter equipper;
	/// <summary>
	/// Holds one entry per position, with null meaning empty; Awake sizes it from toEquipIcon, so
	/// cancelBtn, selected, toEquipScale and stars need at least that many elements.
	/// </summary>
	RelicInventorySlot[] selectedSlot;
	int activeIndex;
	
	void Awake() {
		gridTransform = grid.transform;
		btnMap = new Dictionary<int, UIToggle>();
		slotMap = new Dictionary<UIToggle, RelicInventorySlot>();
		selectedSlot = new RelicInventorySlot[toEquipIcon.Length];
	}

	protected override IEnumerator LoadMenu() {
		UpdateRelicPanel();
		yield return StartCoroutine(base.LoadMenu());
	}

	public override void Enter (Action callback = null, params object[] o) {
		equipper = (PlayerCharacter)o[0];
		charIcon.sprite2D = equipper.icon;
		// Defaults to position 0 when only the character is passed; e.g. Enter(cb, pc, 1) opens
		// with position 1 active.
		activeIndex = o.Length <= 1 ? 0 : (int)o[1];
		Enter(callback);
	}

	void CreateSelectButton(RelicInventorySlot slot) {
		UIToggle btn;
		Transform trans;

		// Keyed by inventoryId, so two copies of the same relic get separate buttons.
		if (btnMap.ContainsKey(slot.inventoryId)) {
			btn = btnMap[slot.inventoryId];
			trans = btn.transform;
		}
		else {
			btn = template.Spawn(gridTransform.position).GetComponent<UIToggle>();
			trans = btn.transform;
			trans.parent = gridTransform;
			trans.localScale = new Vector3(1, 1, 1);
			
			btn.name = slot.inventoryId.ToString("00000");
			
			btnMap.Add(slot.inventoryId, btn);
			slotMap.Add(btn, slot);
		}
		NGUITools.SetActive(btn.gameObject, true);
		grid.Reposition();

		RelicData relic = RelicManager.GetRelic(slot);

		if (RelicManager.IsEquipped(slot)) {
			Transform equipInfo = trans.Find("EquipInfo");
			NGUITools.SetActive(equipInfo.gameObject, true);
			// Shows the icon of whoever holds the slot now, which can be a different character.
			equipInfo.GetComponentInChildren<UI2DSprite>().sprite2D = RelicManager.GetEquipper(slot).icon;
		}
		else {
			NGUITools.SetActive(trans.Find("EquipInfo").gameObject, false);
		}
		
		// Fill is the slot's XP over the XP it needs, e.g. 30 of 120 gives 0.25.
		trans.Find("ExpBar").GetComponent<UISlider>().value = (float)slot.xp / (float)RelicManager.GetReqXp(slot);
		trans.Find("Stars").GetComponent<DiscreteBar>().value = slot.star;
		
		UI2DSprite sprite = trans.Find("Icon").GetComponent<UI2DSprite>();
		sprite.sprite2D = relic.icon;
		sprite.MakePixelPerfect();
		sprite.cachedTransform.localScale = new Vector3(iconScale, iconScale, 1);
	}

	IEnumerator UpdateRelicPanelCo() {
		yield return null;
		
		foreach(RelicInventorySlot slot in PlayerDataManager.Instance.GetAllRelicSlot()) {
			CreateSelectButton(slot);
		}

		// The buy button is hidden once the relic inventory is full.
		NGUITools.SetActive(buyBtn, !RelicManager.isInventoryFull);
		grid.Reposition();

		UICenterOnClick recenterTarget = null;
		for(int i = 0; i < toEquipIcon.Length; i++) {
			RelicInventorySlot equippedSlot = RelicManager.GetEquipped(equipper, i);
			if (equippedSlot != null) {
				// Passing false skips a redraw for each position; the single UpdateInfoPanel at
				// the end covers them all.
				SelectToSlot(btnMap[equippedSlot.inventoryId], i, false);
				if (i == activeIndex) {
					// Only the slot in the active position is recentered; if that position is
					// empty, nothing is recentered.
					recenterTarget = btnMap[equippedSlot.inventoryId].GetComponent<UICenterOnClick>();
				}
			}
		}
		if (recenterTarget != null) {
			CoroutineHelper.DoAfter(this, 0.1f, recenterTarget.ReCenter);
		}
		UpdateInfoPanel();
	}
	
	void UpdateRelicPanel() {
		StartCoroutine(UpdateRelicPanelCo());
	}

	void FilterButton() {
		RelicInventorySlot selected = selectedSlot[activeIndex];
		// The other position is 1 when position 0 is active and 0 otherwise, so index 1 must
		// exist.
		RelicInventorySlot other = selectedSlot[activeIndex != 0 ? 0 : 1];

		foreach(RelicInventorySlot slot in PlayerDataManager.Instance.GetAllRelicSlot()) {
			UIToggle btn = null;
			if (btnMap.TryGetValue(slot.inventoryId, out btn)) {
				// Hides every button with the same relic id as the other position, so one relic
				// cannot fill both positions; e.g. if the other position holds relic 7, every slot
				// of relic 7 disappears, including the one placed there.
				NGUITools.SetActive(btn.gameObject, other == null || slot.relicId != other.relicId);
			}
		}
		grid.Reposition();
	}

	IEnumerator UpdateInfoPanelCo() {
		yield return null;

		for(int i = 0; i < toEquipIcon.Length; i++) {
			if (i == activeIndex) {
				NGUITools.SetActive(selected[i], true);
			}
			else {
				NGUITools.SetActive(selected[i], false);
			}

			if (selectedSlot[i] == null) {
				toEquipIcon[i].sprite2D = null;
				stars[i].value = 0;
				NGUITools.SetActive(cancelBtn[i], false);
			}
			else {
				toEquipIcon[i].sprite2D = RelicManager.GetRelic(selectedSlot[i]).icon;
				toEquipIcon[i].MakePixelPerfect();
				toEquipIcon[i].cachedTransform.localScale = new Vector3(toEquipScale[i], toEquipScale[i], 1);
				stars[i].value = selectedSlot[i].star;
				NGUITools.SetActive(cancelBtn[i], true);
			}
		}

		// The name and description follow only the active position, using that slot's star count.
		if (selectedSlot[activeIndex] == null) {
			relicName.text = string.Empty;
			relicDesc.text = string.Empty;
		}
		else {
			RelicData relic = RelicManager.GetRelic(selectedSlot[activeIndex]);
			relicName.text = relic.name;
			relicDesc.text = relic.GetDescription(selectedSlot[activeIndex].star);
		}

		// Filtering runs after every redraw, so switching or changing a position updates which
		// buttons are hidden.
		FilterButton();
	}

	void UpdateInfoPanel() {
		StartCoroutine(UpdateInfoPanelCo());
	}

	public void Switch(int index) {
		// Changes which position later grid taps fill; the toggles already on stay as they are.
		activeIndex = index;
		UpdateInfoPanel();
	}

	void SelectToSlot(UIToggle sender, int slotIndex, bool updateInfo = true) {
		if(selectedSlot[slotIndex] != null) {
			// Unticks the slot that held this position before the new one is ticked.
			btnMap[selectedSlot[slotIndex].inventoryId].value = false;
		}
		sender.value = true;
		// Writes straight into the array element; a sender missing from slotMap leaves the
		// position null.
		slotMap.TryGetValue(sender, out selectedSlot[slotIndex]);

		if(updateInfo) {
			UpdateInfoPanel();
		}
	}

	public void Select(UIToggle sender) {
		SelectToSlot(sender, activeIndex);
	}
	
	public void Unequip(int index) {
		UIToggle btn;
		// Expects selectedSlot[index] to be set, as it is whenever that position's cancel button
		// is visible.
		if (btnMap.TryGetValue(selectedSlot[index].inventoryId, out btn)) {
			btn.value = false;
		};

		selectedSlot[index] = null;
		UpdateInfoPanel();
	}

	public void BuyChest() {
		UIController.Instance.OpenShop(false, true);
	}

	public void ConfirmEquip() {
		for(int i = 0; i < selectedSlot.Length; i++) {
			if (selectedSlot[i] == null) {
				// Empty positions are cleared by character id and position, with -1 passed in
				// place of a slot.
				RelicManager.Unequip(-1, equipper.id, i);
			}
			else {
				RelicManager.Equip(selectedSlot[i], equipper.id, i);
			}			
		}
		Close();
	}
}
