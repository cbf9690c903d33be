/*
 * Builds the fight's UI and wires each widget to its menu component by child name, then saves the
 * control-scheme GUIs and the result dialogs as resources. FightMenus first runs BuildFight so the
 * fight prefabs exist, then builds the HUD and revive menu into the main group and the pause menu
 * into the pause group. Buttons are bound to handler methods by name through Build.Button, and
 * some handlers receive the clicked button's own GameObject as their parameter. One routine builds
 * both result dialogs, which differ only in title, score label and Next button.
 */
using UnityEngine;

namespace Host
{
	// The fight's menus (the HUD, BeforeEnd with the revive dialog, the pause menu), the control schemes' GUIs, and the win and lose dialogs.
	public static partial class Boot
	{
		static partial void FightMenus(GameObject mainGroup, GameObject pauseGroup)
		{
			BuildFight();
			HUD(mainGroup);
			BeforeEnd(mainGroup);
			// The pause menu goes in the pause group, apart from the main group's HUD and revive
			// menu, and each button calls the named method on the PauseMenu.
			PauseMenu pause = Build.Menu<PauseMenu>(pauseGroup, "PauseMenu");
			Build.Label(pause.gameObject, "Title", "Paused");
			Build.Button(pause.gameObject, "BtnResume", pause, "ResumeGame");
			Build.Button(pause.gameObject, "BtnEnd", pause, "EndGame");
			Build.Button(pause.gameObject, "BtnOption", pause, "ViewOption");
			// Each scheme asset gets its own GUI resource: the button scheme without the touch
			// plane, the touch scheme with it.
			Load<ControlScheme>("Button").ui = ControlGUI("Controls/Button", false);
			Load<ControlScheme>("Touch").ui = ControlGUI("Controls/Touch", true);
			ResultDialog("WinDialog", true);
			ResultDialog("LoseDialog", false);
		}

		// The objects of the first scene that the fight reads.
		static void FightObjects(GameObject app)
		{
			Build.Child<RecordMonitor>(app, "RecordMonitor");
			SkinEffects(app);
			Build.Child<GUIText>(app, "GameTimer").gameObject.AddComponent<GameTimer>();
			// GetComponentInChildren returns null when app has no BlessingManager below it, and
			// the next line would then throw, so the manager must already exist under app.
			BlessingManager blessings = app.GetComponentInChildren<BlessingManager>();
			// These are given as resource paths rather than objects, and they match the effect
			// paths BuildFight saves.
			blessings.zombieDebrisPrefab = "Effects/ZombieDebris";
			blessings.hadesCharacter = "Effects/Hades";
		}

		static UISlider Slider(GameObject parent, string name)
		{
			UISlider slider = Build.Child<UISlider>(parent, name);
			// Every slider built here starts full, so the HP, wave, decay and cooldown bars show a
			// full value until they are set.
			slider.value = 1f;
			return slider;
		}

		static void HUD(GameObject group)
		{
			InGameMenu hud = Build.Menu<InGameMenu>(group, "InGameMenu");
			GameObject h = hud.gameObject;
			hud.coinLabel = Build.Label(h, "Coins", "0");
			hud.killBar = Slider(h, "WaveBar");
			hud.killLabel = Build.Label(h, "Waves");
			hud.charIcon = Build.Child<UI2DSprite>(h, "CharIcon");
			hud.relicIcons = new[] { Build.Child<UI2DSprite>(h, "Relic1"), Build.Child<UI2DSprite>(h, "Relic2") };
			hud.playerLevel = Build.Label(h, "Level");
			hud.hpBar = Slider(h, "HpBar");
			hud.hpBarAnimated = hud.hpBar.gameObject.AddComponent<UIAnimatedSlider>();
			hud.hpNumber = Build.Label(h, "Hp");
			hud.healThreshold = 10f;
			hud.blessingLimit = Build.Child<DiscreteBar>(h, "BlessingLimit");
			hud.blessingLimit.barElements = new[] { Build.Child(hud.blessingLimit.gameObject, "1"), Build.Child(hud.blessingLimit.gameObject, "2"), Build.Child(hud.blessingLimit.gameObject, "3") };
			ComboLabel combo = Build.Child<ComboLabel>(h, "Combo");
			combo.label = Build.Label(combo.gameObject, "Count");
			combo.decayBar = Slider(combo.gameObject, "Decay");
			combo.bonusCoinLabel = Build.Marker(combo.gameObject, "BonusCoin");
			Build.Label(combo.bonusCoinLabel, "Label");
			// The combo's tweens are kept apart. The whole combo grows from zero in 0.2 s, the
			// count shrinks from 1.5 times size on tween group 1, and the bonus-coin marker uses
			// group 2, so each can be played without starting the others.
			TweenScale show = combo.gameObject.AddComponent<TweenScale>();
			show.from = Vector3.zero;
			show.duration = 0.2f;
			TweenScale pulse = combo.label.gameObject.AddComponent<TweenScale>();
			pulse.from = Vector3.one * 1.5f;
			pulse.duration = 0.2f;
			pulse.tweenGroup = 1;
			combo.bonusCoinLabel.AddComponent<TweenScale>().tweenGroup = 2;
			Build.Button(h, "BtnPause", hud, "PauseGame");
			BossHUD(h);
		}

		static void BeforeEnd(GameObject group)
		{
			// The menu is named "BeforeEnd", the name BuildMenuGroups looks up. Under another name
			// that method would add an empty placeholder beside it.
			ReviveDialog revive = Build.Menu<ReviveDialog>(group, "BeforeEnd");
			GameObject r = revive.gameObject;
			revive.timer = Slider(r, "Timer");
			revive.dialog = Build.Child(r, "Dialog").transform;
			revive.additionalLoot = Build.Child(r, "Loot").transform;
			revive.grid = Build.Child<UIGrid>(revive.additionalLoot.gameObject, "Grid");
			TweenScale open = r.AddComponent<TweenScale>();
			open.duration = 0.2f;
			open.from = Vector3.one * 0.8f;
			GameObject anchors = Build.Child(r, "Anchors");
			revive.dialogNormal = Build.Child(anchors, "dialogNormal").transform;
			revive.dialogWithItem = Build.Child(anchors, "dialogWithItem").transform;
			foreach (string name in new[] { "ItemHidden", "ItemShown" }) Build.Child(r, name);
			// Build.Child's result is discarded in the loop above, so both objects are fetched
			// back by name as direct children of r.
			revive.itemHidden = r.transform.Find("ItemHidden");
			revive.itemShown = r.transform.Find("ItemShown");
			GameObject d = revive.dialog.gameObject;
			Build.Label(d, "Title", "Revive?");
			revive.freeBtn = Build.Button(d, "BtnFree", revive, "Revive");
			// Both revive buttons call Revive, each passing its own GameObject, so the handler can
			// tell the free revive from the Hades one. This edits the first onClick entry that
			// Build.Button set.
			revive.freeBtn.onClick[0].parameters = new Object[] { revive.freeBtn.gameObject };
			// The Hades button sits deeper, under Dialog/Background/Grid, with its price label as
			// a child.
			revive.hadesBtn = Build.Button(Build.Child(Build.Child(d, "Background"), "Grid"), "HadesRevive", revive, "Revive");
			revive.hadesBtn.onClick[0].parameters = new Object[] { revive.hadesBtn.gameObject };
			revive.reqHades = Build.Label(revive.hadesBtn.gameObject, "Price");
			Build.Button(d, "BtnSkip", revive, "Skip");
		}

		// The controls' GUI: the buttons VButtonControl finds by name, or for touch the "MainInput" plane TouchControlManual finds by tag, with the skill and blessing buttons.
		static BaseMenu ControlGUI(string path, bool touch)
		{
			GameObject g = Build.Resource(path);
			VButtonControlGUI gui = g.AddComponent<VButtonControlGUI>();
			// Recycled as it closes: left under the UI root, the next stage's highlights found it first.
			gui.destroyOnExit = true;
			GameObject common = Build.Child(g, "Common");
			// The branch only changes how movement is read. The skill, Zeus and Poseidon buttons
			// below are built for both schemes.
			if (touch)
			{
				GameObject input = Build.Child(g, "MainInput");
				input.tag = "MainInput";
				input.AddComponent<UIEventListener>();
			}
			else
				foreach (string name in new[] { "LeftBtn", "RightBtn", "JumpBtn", "AttackBtn" }) Build.Child<UIEventListener>(common, name).gameObject.AddComponent<UISprite>();
			gui.skillBtn = Build.Child<UIButton>(common, "SkillBtn");
			gui.skillBtn.gameObject.AddComponent<UIEventListener>();
			// The cooldown slider starts full and gets an animated slider on the same object.
			gui.skillSlider = Slider(gui.skillBtn.gameObject, "Cooldown").gameObject.AddComponent<UIAnimatedSlider>();
			gui.iconBG = Build.Child<UI2DSprite>(gui.skillBtn.gameObject, "IconBG");
			gui.skillIcon = Build.Child<UI2DSprite>(gui.skillBtn.gameObject, "Icon");
			gui.zeusBtn = Build.Child<UIButton>(common, "ZeusBtn");
			gui.zeusBtn.gameObject.AddComponent<UIEventListener>();
			gui.zeusLable = Build.Label(gui.zeusBtn.gameObject, "Count");
			gui.poseidonBtn = Build.Child<UIButton>(common, "PoseidonBtn");
			gui.poseidonBtn.gameObject.AddComponent<UIEventListener>();
			gui.poseidonLable = Build.Label(gui.poseidonBtn.gameObject, "Count");
			gui.threshold = 1f;
			return gui;
		}

		static void ResultDialog(string path, bool win)
		{
			GameObject g = Build.Resource(path);
			GameOverDialog dialog = g.AddComponent<GameOverDialog>();
			dialog.characterModule = Module("Character");
			// A chest won in the stage opens rigged too while the first chest's module is not done.
			dialog.module = Module("Chest");
			Build.Label(g, "Title", win ? "Stage clear!" : "Defeated");
			dialog.portrait = Build.Child<UI2DSprite>(g, "Portrait");
			dialog.relicIcon = new[] { Build.Child<UI2DSprite>(g, "Relic1"), Build.Child<UI2DSprite>(g, "Relic2") };
			dialog.iconScale = 0.3f;
			dialog.nameLabel = Build.Label(g, "Name");
			dialog.levelLabel = Build.Label(g, "Level");
			dialog.levelUpEffect = Build.Marker(g, "LevelUp");
			dialog.gemRewardLabel = Build.Marker(g, "GemReward");
			Build.Label(dialog.gemRewardLabel, "Label");
			dialog.gemRewardLabel.AddComponent<TweenScale>().from = Vector3.zero;
			dialog.levelGlow = Build.Child<ParticleSystem>(g, "LevelGlow");
			dialog.expSlider = Build.Child<UISlider>(g, "Exp");
			dialog.expLabel = Build.Label(g, "ExpLabel");
			dialog.expGlow = Build.Child<Animator>(g, "ExpGlow");
			// Only the win dialog has a score label and, further down, a Next button. The lose
			// dialog leaves scoreLabel unset.
			if (win) dialog.scoreLabel = Build.Label(g, "Score");
			dialog.coinLabel = Build.Label(g, "Coins");
			dialog.gemLabel = Build.Label(g, "Gems");
			dialog.killLabel = Build.Label(g, "Kills");
			dialog.coinEffect = Build.Marker(g, "CoinEffect");
			dialog.gemEffect = Build.Marker(g, "GemEffect");
			dialog.highScoreLabel = Build.Marker(g, "HighScore");
			Build.Label(dialog.highScoreLabel, "Label", "High score!");
			dialog.doubleRewardButton = Build.Button(g, "BtnDouble", dialog, "DoubleReward").gameObject;
			dialog.doubleRewardLabel = Build.Label(dialog.doubleRewardButton, "Label");
			// The double-reward button is built and bound to its handler, then hidden from the
			// start.
			dialog.doubleRewardButton.SetActive(false);
			dialog.scoreSpeed = 200f;
			dialog.maxScoreDuration = 1f;
			dialog.levelSpeed = 50f;
			dialog.maxLevelDuration = 1f;
			dialog.currencySpeed = 50f;
			dialog.maxCurrencyDuration = 1f;
			dialog.showItemDuration = 0.3f;
			dialog.grid = Build.Child(g, "Items").transform;
			// Six item slots are named by a two-digit index: i = 3 gives "03", so the children run
			// "00" to "05".
			for (int i = 0; i < 6; i++) Build.Child(dialog.grid.gameObject, i.ToString("00"));
			dialog.template = Build.Marker(g, "ItemTemplate");
			dialog.template.AddComponent<UISprite>();
			Build.Label(dialog.template, "Count");
			dialog.sprite2dTemplate = Build.Marker(g, "Sprite2dTemplate");
			dialog.sprite2dTemplate.AddComponent<UI2DSprite>();
			Build.Label(dialog.sprite2dTemplate, "Count");
			dialog.starTemplate = Build.Marker(g, "Stars").AddComponent<DiscreteBar>();
			dialog.starTemplate.barElements = new GameObject[0];
			// Built through Effect, the chest effect carries a one-second SelfDestruct like the
			// default effects.
			dialog.chestEffect = Effect("Effects/ChestOpen");
			dialog.modal = Build.Child(g, "Modal");
			dialog.modal.AddComponent<UIWidget>();
			Build.Button(g, "BtnSkip", dialog, "SkipResult");
			Build.Button(g, "BtnMain", dialog, "GoToMain");
			Build.Button(g, "BtnMenu", dialog, "GoToMenu");
			Build.Button(g, "BtnRetry", dialog, "Retry");
			if (win) Build.Button(g, "BtnNext", dialog, "Next");
		}
	}
}
