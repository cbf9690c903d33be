/*
 * Builds the menu-group resources and the menus inside them, each found later by its child name.
 * BuildMenuGroups creates the three groups and lets FightMenus fill in the fight menus. It then
 * adds an empty placeholder for any fight menu still missing, and builds the main menu in the main
 * group and the hub and detail dialogs in the detail group. Buttons are bound to handler methods
 * by name, several carry an "!" marker child, and the hub's GoTo buttons each pass their own
 * GameObject to the shared handler.
 */
using UnityEngine;

namespace Host
{
	// The three MenuGroup resources (ApplicationController.mainMenuGroup, detailMenuGroup, pauseMenuGroup) and the menus in them.
	public static partial class Boot
	{
		// The fight's menus (InGameMenu, GameOverMenu, BeforeEnd in the main group, PauseMenu in the pause group), added from another file.
		static partial void FightMenus(GameObject mainGroup, GameObject pauseGroup);

		static GameObject MenuGroup(string name)
		{
			GameObject group = Build.Resource("MenuGroups/" + name);
			// The group's menus name equals its resource name, so "MenuGroups/Main" gets "Main".
			group.AddComponent<MenuGroup>().sceneMenusName = name;
			return group;
		}

		static void BuildMenuGroups()
		{
			GameObject main = MenuGroup("Main"), detail = MenuGroup("Detail"), pause = MenuGroup("Pause");
			// This runs before the placeholder checks so that real fight menus are found and kept.
			// Without an implementing declaration of FightMenus the call would be removed and
			// every placeholder added.
			FightMenus(main, pause);
			// FightMenus builds no GameOverMenu under the main group, so that one gets a
			// placeholder here. The others get one only when missing.
			foreach (string name in new[] { "InGameMenu", "GameOverMenu", "BeforeEnd" })
				if (main.transform.Find(name) == null) Build.Menu<Transform>(main, name);
			if (pause.transform.Find("PauseMenu") == null) Build.Menu<Transform>(pause, "PauseMenu");

			MainMenu menu = Build.Menu<MainMenu>(main, "MainMenu");
			GameObject m = menu.gameObject;
			// The marker is a child of the BtnReward button, not of the menu.
			menu.rewardMarker = Build.Marker(Build.Button(m, "BtnReward", menu, "OpenReward").gameObject, "RewardMarker", "!");
			menu.firstRunModule = Module("FirstRun");
			Build.Button(m, "BtnPlay", menu, "StartEndless");
			Build.Button(m, "BtnLevelSelect", menu, "OpenLevelSelect");
			Build.Button(m, "BtnNews", menu, "OpenNewsHub");
			TopPanel(m);
			CharacterPanel(m);
			SidePanel side = Build.Child<SidePanel>(m, "SidePanel");
			side.templeMarker = Build.Marker(Build.Button(side.gameObject, "BtnTemple", side, "GoToTemple").gameObject, "TempleMarker", "!");
			side.allMarker = Build.Marker(side.gameObject, "AllMarker", "!");
			// "Credits" gives a BtnCredits button that calls ViewCredits. The hub uses the same
			// pattern below.
			foreach (string action in new[] { "Credits", "Option", "Intro", "Achievements", "Leaderboard" })
				Build.Button(side.gameObject, "Btn" + action, side, "View" + action);
			Build.Button(side.gameObject, "BtnQuit", side, "Quit");
			Build.Button(side.gameObject, "BtnMoreGames", side.gameObject.AddComponent<MoreGamesFentaza>(), "ButtonClick");

			MenuHub hub = Build.Menu<MenuHub>(detail, "MenuHub");
			GameObject h = hub.gameObject;
			hub.module = Module("FirstRun");
			// TopPanel is built a second time, in the detail group, and the hub keeps that copy,
			// separate from the main menu's.
			hub.topPanel = TopPanel(detail).gameObject;
			hub.chestStash = ChestStash(Dialog<ChestStashDialog>("ChestStash")).gameObject;
			hub.characterMarker = Build.Marker(Build.Button(h, "BtnCharacter", hub, "GoTo").gameObject, "Marker", "!");
			hub.almanacMarker = Build.Marker(Build.Button(h, "BtnAlmanac", hub, "GoTo").gameObject, "Marker", "!");
			hub.freeBlessingMarker = Build.Marker(Build.Button(h, "BtnFortuneWheel", hub, "GoTo").gameObject, "Marker", "!");
			hub.newSlotMarker = Build.Marker(Build.Button(h, "BtnRelic", hub, "GoTo").gameObject, "Marker", "!");
			hub.chestStashMarker = Build.Marker(Build.Button(h, "BtnChestStash", hub, "ViewChestInventory").gameObject, "Marker", "!");
			hub.rewardMarker = Build.Marker(Build.Button(h, "BtnReward", hub, "ViewReward").gameObject, "Marker", "!");
			Build.Button(h, "BtnCheat", hub, "GoTo");
			// Scans every button under the hub, inactive ones included, and gives each one whose
			// first handler is GoTo its own GameObject as parameter, so the one GoTo method learns
			// which button was pressed. This covers the five GoTo buttons above and must run after
			// they exist.
			foreach (UIButton b in h.GetComponentsInChildren<UIButton>(true))
				if (b.onClick[0].methodName == "GoTo") b.onClick[0].parameters = new Object[] { b.gameObject };
			foreach (string action in new[] { "Shop", "Option", "NewsHub" })
				Build.Button(h, "Btn" + action, hub, "View" + action);
			Build.Button(h, "BtnBack", hub, "Back");
			Build.Button(h, "BtnQuit", hub, "Quit");

			CharacterMenu(Build.Menu<CharacterDialog>(detail, "Character"));
			RelicMenu(Build.Menu<RelicDialog>(detail, "Relic"));
			BestiaryMenu(Build.Menu<BestiaryDialog>(detail, "Bestiary"));
			RelicGallery(Build.Menu<RelicGalleryMenu>(detail, "RelicGallery"));
			CheatMenu(Build.Menu<CheatDialog>(detail, "Cheat"));
			FortuneWheelMenu(Build.Menu<FortuneWheelDialog>(detail, "FortuneWheel"));
			AlmanacMenu almanac = Build.Menu<AlmanacMenu>(detail, "Almanac");
			almanac.menuTitle = "general.title.Almanac";
			almanac.bestiaryMarker = Build.Marker(almanac.gameObject, "BestiaryMarker", "!");
			almanac.newRelicMarker = Build.Marker(almanac.gameObject, "NewRelicMarker", "!");
			// Runs last, once both the almanac and the hub exist.
			AlmanacButtons(almanac, hub);
		}

		// The top bar: title, the selected character, coins, gems and the three blessing tokens.
		static TopPanel TopPanel(GameObject parent)
		{
			TopPanel top = Build.Child<TopPanel>(parent, "TopPanel");
			GameObject t = top.gameObject;
			top.closeOnDefault = false;
			top.titleLabel = Build.Label(t, "Title");
			top.charIcon = Build.Child<UI2DSprite>(t, "CharIcon");
			top.relicIcon = new[] { Build.Child<UI2DSprite>(t, "Relic1"), Build.Child<UI2DSprite>(t, "Relic2") };
			top.playerLevel = Build.Label(t, "Level");
			top.playerXP = Build.Child<UISlider>(t, "XP");
			top.playerXPLabel = Build.Label(t, "XPLabel");
			// The coin and gem counts both sit on buttons that open the gem shop, and their labels
			// are children of those buttons.
			top.coinLabel = Build.Label(Build.Button(t, "Coin", top, "OpenGemShop").gameObject, "Label");
			top.gemLabel = Build.Label(Build.Button(t, "Gem", top, "OpenGemShop").gameObject, "Label");
			top.zeusLabel = Build.Label(t, "Zeus");
			top.poseidonLabel = Build.Label(t, "Poseidon");
			top.hadesLabel = Build.Label(t, "Hades");
			return top;
		}

		static void CharacterPanel(GameObject parent)
		{
			CharacterPanel panel = Build.Child<CharacterPanel>(parent, "CharacterPanel");
			GameObject p = panel.gameObject;
			panel.characterIcon = Build.Button(p, "BtnCharacter", panel, "GoToCharacter").gameObject.AddComponent<UI2DSprite>();
			// The two relic buttons call GoToInventory with 0 and 1, so the one handler can tell
			// them apart.
			panel.relicIcon1 = Build.Button(p, "Relic1", panel, "GoToInventory", Build.Int(0)).gameObject.AddComponent<UI2DSprite>();
			panel.relicIcon2 = Build.Button(p, "Relic2", panel, "GoToInventory", Build.Int(1)).gameObject.AddComponent<UI2DSprite>();
			// 0.3 is the same relic icon scale the result dialogs use.
			panel.relicScale = 0.3f;
			panel.characterLevel = Build.Label(p, "Level");
			panel.expSlider = Build.Child<UISlider>(p, "Exp");
			panel.expNumber = Build.Label(p, "ExpNumber");
			panel.staminaLabel = Build.Label(Build.Button(p, "BtnSpeedUp", panel, "SpeedUp").gameObject, "Stamina");
			panel.timerLabel = Build.Label(p, "Timer");
			panel.decreaseIcon = Build.Marker(p, "DecreaseIcon").AddComponent<UISprite>();
			panel.decreaseLabel = Build.Marker(p, "DecreaseLabel").AddComponent<UILabel>();
			Build.Button(p, "BtnQuest", panel, "ViewQuest");
			panel.missionDialog = QuestDialog(Dialog<QuestDialog>("Quest"));
			panel.speedUpDialog = SpeedUpDialog(Dialog<SpeedUpDialog>("SpeedUp"));
			panel.relicSelectDialog = RelicSelect(Dialog<RelicSelectDialog>("RelicSelect")).gameObject;
		}
	}
}
