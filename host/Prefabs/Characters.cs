/*
 * Fills the CharacterDialog's fields with children made by Build. These include a hidden hero
 * template that CharacterDialog clones per hero, the preview with its lock, and the relic slots,
 * stars, stamina box, skin arrows and the buy, play and trial buttons. The dialog's Quest, SpeedUp
 * and RelicSelect references come from the dialogs table and must already be there, or the lookups
 * throw. SkinEffects adds the effect manager under the app object with an empty effect table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// The "Character" menu: a button per hero (from its template), the preview (its padlock holds the lock's text), skins, stamina (the speed-up shows with the regen timer), buy, select (shown with play) and play, upgrades, missions, the relic slots, info and the trial; and the skin effect manager it reads.
	public static partial class Boot
	{
		static void CharacterMenu(CharacterDialog dialog)
		{
			GameObject d = dialog.gameObject;
			dialog.characterSelect = Build.Child<UIGrid>(d, "Characters");
			dialog.template = Build.Marker(d, "CharacterTemplate");
			UIToggle toggle = dialog.template.AddComponent<UIToggle>();
			// Added disabled; the template's Btn child passes this toggle to ChangeCharacter.
			toggle.enabled = false;
			Build.Button(dialog.template, "Btn", dialog, "ChangeCharacter", toggle);
			Build.Child<UI2DSprite>(dialog.template, "Icon");
			Build.Label(dialog.template, "Level");
			Build.Label(Build.Child<UISlider>(dialog.template, "ExpBar").gameObject, "Label");
			Build.Marker(dialog.template, "SelectMark");
			dialog.charPreview = Build.Child<Animator>(d, "Preview");
			dialog.previewLock = dialog.charPreview.gameObject.AddComponent<UILock>();
			dialog.previewLock.destroyOnEmpty = false;
			// The lock object is built as a hidden child of the preview and animated by its own
			// Animator.
			dialog.previewLock.lockObj = Build.Marker(dialog.charPreview.gameObject, "Lock", "Locked");
			dialog.previewLock.lockAnim = dialog.previewLock.lockObj.AddComponent<Animator>();
			dialog.lockLabel = Build.Label(dialog.previewLock.lockObj, "Label");
			dialog.charName = Build.Label(d, "Name");
			dialog.skinName = Build.Label(d, "Skin");
			// Each relic slot's button calls Equip with its slot index, 0 or 1, and the button
			// object itself carries the relic icon.
			dialog.relicIcon1 = Build.Button(d, "Relic1", dialog, "Equip", Build.Int(0)).gameObject.AddComponent<UI2DSprite>();
			dialog.relicIcon2 = Build.Button(d, "Relic2", dialog, "Equip", Build.Int(1)).gameObject.AddComponent<UI2DSprite>();
			// Both relic icons are drawn at the same 0.3 scale.
			dialog.relicScale1 = dialog.relicScale2 = 0.3f;
			dialog.star1 = Stars(d, "Stars1");
			dialog.star2 = Stars(d, "Stars2");
			dialog.skillIcon = Build.Child<UI2DSprite>(d, "SkillIcon");
			dialog.skillName = Build.Label(d, "SkillName");
			dialog.skillDesc = Build.Label(d, "SkillDesc");
			dialog.staminaBox = Build.Child(d, "StaminaBox");
			dialog.staminaIcon = Build.Child<UISprite>(dialog.staminaBox, "Icon");
			dialog.staminaLabel = Build.Label(dialog.staminaBox, "Stamina");
			dialog.timerLabel = Build.Label(dialog.staminaBox, "Timer");
			Build.Button(dialog.timerLabel.gameObject, "BtnSpeedUp", dialog, "SpeedUp");
			dialog.prevBtn = Build.Button(d, "BtnPrevSkin", dialog, "ChangeSkin");
			// Both skin arrows call ChangeSkin with their own GameObject, so the handler can tell
			// previous from next.
			dialog.prevBtn.onClick[0].parameters = new Object[] { dialog.prevBtn.gameObject };
			dialog.nextBtn = Build.Button(d, "BtnNextSkin", dialog, "ChangeSkin");
			dialog.nextBtn.onClick[0].parameters = new Object[] { dialog.nextBtn.gameObject };
			dialog.buyBtn = Build.Button(d, "BtnBuy", dialog, "Buy").gameObject;
			dialog.buyPrice = Build.Label(dialog.buyBtn, "Price");
			dialog.normalCol = Color.white;
			// White for the normal price, yellow while a discount applies.
			dialog.discCol = Color.yellow;
			dialog.discPanel = Build.Marker(d, "Discount");
			dialog.discLabel = Build.Label(dialog.discPanel, "Label");
			dialog.playBtn = Build.Button(d, "BtnPlay", dialog, "Play").gameObject;
			dialog.trialBtn = Build.Button(d, "BtnTry", dialog, "TryNow").gameObject;
			Build.Button(dialog.playBtn, "BtnSelect", dialog, "Select");
			Build.Button(d, "BtnMission", dialog, "ViewMission");
			Build.Button(d, "BtnInfo", dialog, "ViewInfo");
			HeroTutorials();
			dialog.skinEffect = Build.Label(d, "SkinEffect");
			dialog.missionDialog = dialogs["Quest"];
			dialog.speedUpDialog = dialogs["SpeedUp"];
			dialog.upgradeDialog = UpgradeDialog();
			dialog.relicSelectDialog = dialogs["RelicSelect"];
			// The "!" marker is a hidden child of BtnUpgrade.
			dialog.upgradeMarker = Build.Marker(Build.Button(d, "BtnUpgrade", dialog, "ViewUpgrade").gameObject, "Marker", "!");
			dialog.loading = Build.Marker(d, "Loading");
		}

		static void SkinEffects(GameObject app)
		{
			SkinEffectManager effects = Build.Child<SkinEffectManager>(app, "SkinEffectManager");
			// Sets the private skinEffects field to an empty table, so the manager starts with no
			// effects instead of null; if the field is renamed GetField returns null and this line
			// throws.
			typeof(SkinEffectManager).GetField("skinEffects", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(effects, new Dictionary<string, List<SkinEffect>>());
		}
	}
}
