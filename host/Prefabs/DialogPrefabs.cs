/*
 * Builds UIController's dialogs. Dialog registers each one as a resource, gives it a front depth
 * and stores it in the dialogs table. The builders then add the children, buttons and fields each
 * dialog's code binds. Dialogs later copies table entries into UIController's fields, so
 * BuildDialogs must run first, or the lookups there throw KeyNotFoundException.
 */
using UnityEngine;

namespace Host
{
	// UIController's dialogs (also in Resources under "Dialogs/"), with the labels, buttons and fields their code binds.
	public static partial class Boot
	{
		// A dialog in front of the menus (its widget's depth), destroyed when it closes so the next Show spawns it afresh.
		static T Dialog<T>(string name) where T : Component
		{
			// Stored under its short name; building a second dialog of the same name replaces the
			// table entry.
			GameObject dialog = dialogs[name] = Build.Resource("Dialogs/" + name);
			dialog.AddComponent<UIWidget>().depth = 10;
			T component = dialog.AddComponent<T>();
			BaseMenu menu = component as BaseMenu;
			// Components that are not a BaseMenu skip this flag.
			if (menu != null) menu.destroyOnExit = true;
			return component;
		}

		static void CloseButton(BaseMenu menu)
		{
			Build.Button(menu.gameObject, "BtnClose", menu, "Close");
		}

		static void Dialogs(UIController ui)
		{
			ui.levelSelectDialog = dialogs["LevelSelect"];
			ui.shopDialog = dialogs["Shop"];
			ui.rewardHub = dialogs["RewardHub"];
			ui.confirmGemDialog = dialogs["GemConfirmation"];
			ui.messageDialog = dialogs["Message"];
			ui.confirmationDialog = dialogs["Confirmation"];
			ui.optionDialog = dialogs["Options"];
			ui.newsHub = dialogs["NewsHub"];
			ui.newsDialog = dialogs["News"];
			ui.questCard = dialogs["QuestCard"];
			ui.creditsDialog = dialogs["Credits"];
			ui.loadingScreen = dialogs["Loading"];
			ui.loadingSimpleScreen = dialogs["LoadingSimple"];
			ui.emptyBlocker = dialogs["Blocker"];
		}

		/// <summary>
		/// Filled by Dialog and read by the menu builders and by Dialogs; every lookup of a missing
		/// name throws.
		/// </summary>
		static readonly System.Collections.Generic.Dictionary<string, GameObject> dialogs = new System.Collections.Generic.Dictionary<string, GameObject>();

		static void BuildDialogs()
		{
			LevelSelectDialog levels = Dialog<LevelSelectDialog>("LevelSelect");
			levels.stageName = Build.Label(levels.gameObject, "stageName");
			levels.stageCost = Build.Label(levels.gameObject, "stageCost");
			Build.Button(levels.gameObject, "BtnNext", levels, "NextStage");
			Build.Button(levels.gameObject, "BtnPrevious", levels, "PreviousStage");
			Build.Button(levels.gameObject, "BtnPlay", levels, "Play");
			// The map: a node per world and per stage of the data file, named by its two-digit id (as BlockLatestWorld and BlockLatestStage find them),
			// each behind its padlock until a win unlocks it (the first world and stage have none); a stage's node shows that stage.
			GameObject worlds = Build.Child(levels.gameObject, "Worlds"), stages = Build.Child(levels.gameObject, "Stages");
			// World00 and World01; only World01 gets a lock, "lock_world_01".
			for (int id = 0; id < 2; id++)
				Build.Padlock(Build.Child(worlds, "World" + id.ToString("00")), id > 0 ? "lock_world_" + id.ToString("00") : "");
			// Stage00 to Stage03 each call SelectStage with their own id, and stages 1 to 3 get
			// locks "lock_stage_01" to "lock_stage_03".
			for (int id = 0; id < 4; id++)
				Build.Padlock(Build.Button(stages, "Stage" + id.ToString("00"), levels, "SelectStage", Build.Int(id)).gameObject, id > 0 ? "lock_stage_" + id.ToString("00") : "");
			CloseButton(levels);

			ShopDialog shop = Dialog<ShopDialog>("Shop");
			GameObject s = shop.gameObject;
			shop.gemTab = Build.Toggle(s, "TabGem", shop, "OnOpenGem", true, 7);
			shop.chestTab = Build.Toggle(s, "TabChest", shop, "OnOpenChest", true, 7);
			shop.bundTab = Build.Child<UIToggle>(s, "TabBundle");
			// The gem, chest and bundle tabs share group 7, so turning one on turns the others
			// off; the bundle tab has no callback of its own.
			shop.bundTab.group = 7;
			// Only the chest and bundle tabs get UIButton components.
			shop.chestTabBtn = shop.chestTab.gameObject.AddComponent<UIButton>();
			shop.bundTabBtn = shop.bundTab.gameObject.AddComponent<UIButton>();
			shop.gemGrid = Build.Child<UIGrid>(s, "GemGrid");
			shop.gemTemplate = ShopItem("GemItem", shop, false);
			shop.bundleGrid = Build.Child<UIGrid>(s, "BundleGrid");
			shop.bundleTemplate = ShopItem("BundleItem", shop, true);
			shop.loading = Build.Child(s, "Loading");
			shop.module = Module("Chest");
			string[] chests = { "normal", "pandora", "titan" };
			UILabel[] prices = new UILabel[3], discLabels = new UILabel[3];
			GameObject[] discs = new GameObject[3];
			// Index 0, 1 and 2 are the normal, pandora and titan chests, giving children such as
			// "pandoraPrice" and "pandoraDiscPanel" with its "Label".
			for (int i = 0; i < 3; i++)
			{
				prices[i] = Build.Label(s, chests[i] + "Price");
				discs[i] = Build.Marker(s, chests[i] + "DiscPanel");
				discLabels[i] = Build.Label(discs[i], "Label");
			}
			shop.normalPrice = prices[0]; shop.pandoraPrice = prices[1]; shop.titanPrice = prices[2];
			shop.normalDiscPanel = discs[0]; shop.pandoraDiscPanel = discs[1]; shop.titanDiscPanel = discs[2];
			shop.normalDiscLabel = discLabels[0]; shop.pandoraDiscLabel = discLabels[1]; shop.titanDiscLabel = discLabels[2];
			ShopChests(shop);
			shop.normalCol = Color.white;
			shop.promoCol = Color.yellow;
			Build.Button(s, "BtnFreeGem", shop, "GetFreeGem");
			CloseButton(shop);

			RewardHubDialog reward = Dialog<RewardHubDialog>("RewardHub");
			RewardHubPanels(reward);
			reward.menuRoot = Build.Child(reward.gameObject, "MenuRoot").transform;
			CloseButton(reward);

			BuyGemConfirmation gem = Dialog<BuyGemConfirmation>("GemConfirmation");
			ConfirmationParts(gem);
			gem.coin = Build.Label(gem.gameObject, "coin");
			gem.gem = Build.Label(gem.gameObject, "gem");

			MessageDialog message = Dialog<MessageDialog>("Message");
			message.title = Build.Label(message.gameObject, "title");
			message.message = Build.Label(message.gameObject, "message");
			Build.Button(message.gameObject, "BtnOk", message, "Close");

			ConfirmationParts(Dialog<ConfirmationDialog>("Confirmation"));

			OptionsDialog options = Dialog<OptionsDialog>("Options");
			GameObject o = options.gameObject;
			options.image = Build.Child<UI2DSprite>(o, "ControlImage");
			// The button and touch toggles share group 3, so only one control scheme is on at a
			// time; the music, sound, quality and parallax toggles are independent.
			options.button = Build.Toggle(o, "ToggleButton", options, "OnActivate", false, 3);
			options.touchManual = Build.Toggle(o, "ToggleTouch", options, "OnActivate", false, 3);
			options.bgmToggle = Build.Toggle(o, "ToggleMusic", options, "MuteBGM");
			options.sfxToggle = Build.Toggle(o, "ToggleSound", options, "MuteSFX");
			options.vfxToggle = Build.Toggle(o, "ToggleQuality", options, "ToggleGraphic");
			options.plxToggle = Build.Toggle(o, "ToggleParallax", options, "ToggleParallax");
			options.resetBtn = Build.Button(o, "BtnReset", options, "ConfirmReset");
			options.howToModule = Module("HowTo");
			options.vButtonModule = Module("VButton");
			options.touchModule = Module("Touch");
			Build.Button(o, "BtnPlay", options, "Play");
			CloseButton(options);

			NewsHubDialog hub = Dialog<NewsHubDialog>("NewsHub");
			hub.grid = Build.Child<UIGrid>(hub.gameObject, "Grid");
			hub.template = Build.Marker(hub.gameObject, "NewsItem");
			Build.Child<UITexture>(hub.template, "Image");
			Build.Child(hub.template, "Loading");
			UIButton view = Build.Button(hub.template, "BtnView", hub, "ViewDetails");
			// The news item's view button passes the template object to ViewDetails.
			view.onClick[0].parameters = new Object[] { hub.template };
			CloseButton(hub);

			NewsDialog news = Dialog<NewsDialog>("News");
			news.image = Build.Child<UITexture>(news.gameObject, "Image");
			news.loading = Build.Child(news.gameObject, "Loading");
			news.cdLabel = Build.Child<CountDownLabel>(news.gameObject, "Timer");
			// The countdown writes into a UILabel on its own object.
			news.cdLabel.targetLabel = news.cdLabel.gameObject.AddComponent<UILabel>();
			Build.Button(news.gameObject, "BtnDetails", news, "ViewDetails");
			Build.Toggle(news.gameObject, "ToggleDontDisplay", news, "DontDisplayToday");
			CloseButton(news);
			CloseButton(Dialog<CreditsMenu>("Credits"));
			// Only the Loading screen gets a text label; LoadingSimple and Blocker have nothing
			// but their widget.
			Build.Label(Dialog<Transform>("Loading").gameObject, "Label", "Loading...");
			Dialog<Transform>("LoadingSimple");
			Dialog<Transform>("Blocker");
		}

		static void ConfirmationParts(ConfirmationDialog dialog)
		{
			dialog.title = Build.Label(dialog.gameObject, "title");
			dialog.message = Build.Label(dialog.gameObject, "message");
			Build.Button(dialog.gameObject, "BtnYes", dialog, "Yes");
			Build.Button(dialog.gameObject, "BtnNo", dialog, "No");
		}

		// A shop panel template (a hidden child of the dialog): the children CreatePanel and CreateBundlePanel find by name; its buy button calls ShopDialog.Buy / BuyBundle with itself.
		static GameObject ShopItem(string name, ShopDialog shop, bool bundle)
		{
			GameObject item = Build.Marker(shop.gameObject, name);
			// Bundle items get a texture icon and a countdown timer; gem items get a name, a
			// sprite icon, a description and a hidden discount panel.
			if (bundle)
			{
				Build.Child<UITexture>(item, "Icon");
				CountDownLabel timer = Build.Child<CountDownLabel>(item, "Timer");
				timer.targetLabel = Build.Label(timer.gameObject, "Label");
				timer.threshold = 86400f;
				timer.suffix = " days";
			}
			else
			{
				Build.Label(item, "Name");
				Build.Child<UI2DSprite>(item, "Icon");
				Build.Label(item, "Description");
				Build.Label(Build.Marker(item, "DiscPanel"), "Label");
			}
			UIButton buy = Build.Button(item, "BuyBtn", shop, bundle ? "BuyBundle" : "Buy");
			buy.onClick[0].parameters = new Object[] { buy.gameObject };
			Build.Label(buy.gameObject, "Price");
			return item;
		}
	}
}
