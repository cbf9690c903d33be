/*
 * Lets the player attach one relic inventory slot to a single owned character, or take it off,
 * always in that character's relic position 0. Enter reads the slot from its first argument and
 * shows the slot's icon and stars. The menu load then starts a coroutine that fetches all
 * characters asynchronously and builds one toggle per bought character, reusing the buttons kept
 * in btnMap and charMap. Picking a character or pressing cancel only changes selectedChar and the
 * info panel. Nothing is written to RelicManager until ConfirmEquip, which equips or unequips and
 * then closes the dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RelicEquipDialog : BaseMenu {
	public UIGrid grid;
	public GameObject template;
	public float iconScale;

	public UI2DSprite charIcon;
	public GameObject cancelBtn;
	public UI2DSprite toEquipIcon;
	public float toEquipScale;
	public DiscreteBar stars;
	public UILabel charName;
	public UILabel charDesc;
	public UISprite	charSkillIcon;

	Transform gridTransform;
	/// <summary>
	/// Keyed by character id, so a later panel load reuses the same spawned button instead of
	/// adding a duplicate; charMap is the reverse lookup used when a toggle reports a click.
	/// </summary>
	Dictionary<int, UIToggle> btnMap;
	Dictionary<UIToggle, PlayerCharacter> charMap;

	RelicInventorySlot slotToEquip;
	RelicData relicToEquip;
	
	PlayerCharacter selectedChar;
	
	void Awake() {
		gridTransform = grid.transform;
		btnMap = new Dictionary<int, UIToggle>();
		charMap = new Dictionary<UIToggle, PlayerCharacter>();
	}

	protected override IEnumerator LoadMenu() {
		UpdateCharacterPanel();
		yield return StartCoroutine(base.LoadMenu());
	}

	public override void Enter (Action callback = null, params object[] o) {
		// o[0] must be a RelicInventorySlot; a missing or different first argument throws here,
		// before any UI is changed.
		slotToEquip = (RelicInventorySlot)o[0];
		relicToEquip = RelicManager.GetRelic(slotToEquip);

		toEquipIcon.sprite2D = relicToEquip.icon;
		toEquipIcon.MakePixelPerfect();
		toEquipIcon.cachedTransform.localScale = new Vector3(toEquipScale, toEquipScale, 1);

		stars.value = slotToEquip.star;
		
		// Hands over to the base Enter with only the callback, once the slot-specific fields are
		// set.
		Enter(callback);
	}

	void CreateCharacterButton(PlayerCharacter pc) {
		UIToggle btn;
		Transform trans;

		if (btnMap.ContainsKey(pc.id)) {
			btn = btnMap[pc.id];
			trans = btn.transform;
		}
		else {
			btn = template.Spawn(gridTransform.position).GetComponent<UIToggle>();
			trans = btn.transform;
			trans.parent = gridTransform;
			trans.localScale = new Vector3(1, 1, 1);
			
			// A zero-padded id gives names of equal length, e.g. id 42 becomes "00042".
			btn.name = pc.id.ToString("00000");
			
			btnMap.Add(pc.id, btn);
			charMap.Add(btn, pc);
		}
		NGUITools.SetActive(btn.gameObject, true);
		grid.Reposition();

		trans.Find("Icon").GetComponent<UI2DSprite>().sprite2D = pc.wideIcon;
		trans.Find("Checkmark").GetComponent<UI2DSprite>().sprite2D = pc.wideIcon;

		Transform relicSlot = trans.Find("RelicSlot");

		// Only relic position 0 is shown for each character, the same position ConfirmEquip writes
		// to.
		RelicInventorySlot equipSlot = RelicManager.GetEquipped(pc, 0);
		
		UI2DSprite relicIcon = relicSlot.Find("Icon").GetComponent<UI2DSprite>();
		// A character with nothing equipped gets an empty icon here and a star bar of 0 below.
		relicIcon.sprite2D = equipSlot != null ? RelicManager.GetRelic(equipSlot).icon : null;
		relicIcon.MakePixelPerfect();
		relicIcon.cachedTransform.localScale = new Vector3(iconScale, iconScale, 1);
		
		relicSlot.Find("Stars").GetComponent<DiscreteBar>().value = equipSlot != null ? equipSlot.star : 0;
	}

	IEnumerator UpdateCharacterPanelCo() {
		// wait a frame otherwise values here won't get updated
		yield return null;

		// load list of character first
		yield return CharacterManager.GetAllCharactersAsync();
		PlayerCharacter[] characters = (PlayerCharacter[])CharacterManager.asyncResult;

		// load buttons
		foreach(PlayerCharacter pc in characters) {
			// Characters not yet bought get no button, so they cannot be picked.
			if (pc.boughtStatus) {
				CreateCharacterButton(pc);
			}
		}

		// if already equipped, select it
		if (RelicManager.IsEquipped(slotToEquip)) {
			PlayerCharacter equipper = RelicManager.GetEquipper(slotToEquip);
			SelectCharacter(btnMap[equipper.id]);
			// The recentering on the current equipper's button runs 0.1 seconds later through
			// CoroutineHelper, not in this frame.
			CoroutineHelper.DoAfter(this, 0.1f, btnMap[equipper.id].GetComponent<UICenterOnClick>().ReCenter);
		}
		else {
			// With no current equipper, the panel shows whatever selectedChar holds; null gives an
			// empty panel with the cancel button hidden.
			UpdateInfoPanel();
		}
	}

	void UpdateCharacterPanel() {
		StartCoroutine(UpdateCharacterPanelCo());
	}

	IEnumerator UpdateInfoPanelCo() {
		// wait a frame otherwise values here won't get updated
		yield return null;
		
		if (selectedChar == null) {
			charIcon.sprite2D = null;
			charName.text = String.Empty;
			charDesc.text = String.Empty;
			charSkillIcon.spriteName = String.Empty;

			NGUITools.SetActive(cancelBtn, false);
		}
		else {
			charIcon.sprite2D = selectedChar.icon;
			charName.text = selectedChar.name;
			// The description and icon come from the character's Skill1 upgrade.
			charDesc.text = selectedChar.upgrade.GetBonusDescription(CharacterStat.Skill1);
			charSkillIcon.spriteName = selectedChar.upgrade.GetUpgradeIcon(CharacterStat.Skill1);
			charSkillIcon.MakePixelPerfect();
			NGUITools.SetActive(cancelBtn, true);

		}
	}

	void UpdateInfoPanel() {
		StartCoroutine(UpdateInfoPanelCo());
	}

	public void SelectCharacter(UIToggle sender) {
		// Setting every toggle keeps exactly one selected; a sender missing from charMap leaves
		// selectedChar null, which reads as no character.
		foreach(UIToggle btn in btnMap.Values) {
			btn.value = (btn == sender);
		}
		
		charMap.TryGetValue(sender, out selectedChar);
		UpdateInfoPanel();
	}

	/// <summary>
	/// Clears the choice without touching RelicManager; ConfirmEquip then reads the null
	/// selectedChar as an unequip.
	/// </summary>
	public void Unequip() {
		foreach(UIToggle btn in btnMap.Values) {
			btn.value = false;
		}
		
		selectedChar = null;
		UpdateInfoPanel();
	}

	public void ConfirmEquip() {
		// A null selection unequips the slot; otherwise the slot goes into position 0 of the
		// chosen character.
		if (selectedChar == null) {
			RelicManager.Unequip(slotToEquip);
		}
		else {
			RelicManager.Equip(slotToEquip, selectedChar.id, 0);
		}
		Close();
	}
}
