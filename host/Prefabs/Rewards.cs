using UnityEngine;

namespace Host
{
	// The reward hub's tabs and its two panels (DailyBonus, DailyFreeChest), which RewardHubDialog.Select spawns under MenuRoot.
	public static partial class Boot
	{
		static void RewardHubPanels(RewardHubDialog hub)
		{
			UIToggle bonusTab = RewardTab(hub, "TabDailyBonus"), chestTab = RewardTab(hub, "TabFreeChest");
			hub.rewardMenuList = new[] {
				new RewardHubDialog.ButtonMenuPair { button = bonusTab, menu = DailyBonusPanel() },
				new RewardHubDialog.ButtonMenuPair { button = chestTab, menu = FreeChestPanel() } };
			hub.dailyBonusMarker = Build.Marker(bonusTab.gameObject, "Marker", "!");
			hub.freeChestMarker = Build.Marker(chestTab.gameObject, "Marker", "!");
		}

		// A tab of one toggle group; tapping it calls Select with its toggle.
		static UIToggle RewardTab(RewardHubDialog hub, string name)
		{
			UIToggle toggle = Build.Child<UIToggle>(hub.gameObject, name);
			toggle.group = 8;
			toggle.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(hub, "Select", toggle));
			return toggle;
		}

		// Seven day slots (Day1..Day7), each its reward's icon, amount, glow and check; a slot is the button that claims its day.
		static GameObject DailyBonusPanel()
		{
			GameObject panel = Prefab.Create("DailyBonus");
			DailyBonus bonus = panel.AddComponent<DailyBonus>();
			const int days = 7;
			bonus.sprites = new UISprite[days];
			bonus.sprites2d = new UI2DSprite[days];
			bonus.labels = new UILabel[days];
			bonus.buttons = new UIButton[days];
			bonus.glows = new GameObject[days];
			bonus.rewardChecks = new GameObject[days];
			for (int i = 0; i < days; i++)
			{
				UIButton day = bonus.buttons[i] = Build.Button(panel, "Day" + (i + 1), bonus, "Claim");
				bonus.sprites[i] = Build.Marker(day.gameObject, "Icon").AddComponent<UISprite>();
				bonus.sprites2d[i] = Build.Marker(day.gameObject, "Icon2D").AddComponent<UI2DSprite>();
				bonus.labels[i] = Build.Label(day.gameObject, "Amount");
				bonus.glows[i] = Build.Marker(day.gameObject, "Glow");
				bonus.rewardChecks[i] = Build.Marker(day.gameObject, "Check", "claimed");
			}
			return panel;
		}

		// The claim button while a chest waits, else the countdown to the next one and its progress bar.
		static GameObject FreeChestPanel()
		{
			GameObject panel = Prefab.Create("DailyFreeChest");
			DailyFreeChest chest = panel.AddComponent<DailyFreeChest>();
			chest.label = Build.Label(panel, "Label", "Next free chest in").gameObject;
			chest.cdLabel = Build.Child<CountDownLabel>(panel, "Timer");
			chest.cdLabel.targetLabel = chest.cdLabel.gameObject.AddComponent<UILabel>();
			chest.cdLabel.threshold = 86400f;
			chest.progressBar = Build.Child<UISlider>(panel, "Progress");
			chest.claimBtn = Build.Button(panel, "BtnClaim", chest, "Claim").gameObject;
			return panel;
		}

		// The starter pack: a bundle promotion of shop row 6, bought once, and its news, for three days from the end of the first-run tutorial.
		static void StarterPack(PlayerIOBackendService backend)
		{
			backend.spPromoId = 100;
			backend.spPromoType = Promotion.PromoType.Bundles;
			backend.spPromoTargetId = 6;
			backend.spPromoValue = 1f;
			backend.spDuration = 259200;
			backend.spNewsid = 100;
			backend.spNewsImageUrl = "assets/Server/images/news.png";
			backend.spNewsTitle = "Starter Pack";
			backend.spNewsMessage = "Gems, coins and a relic for a new hero, for three days only.";
			backend.spNewsDlg = "Dialogs/NewsDetail";
			backend.spNewsAdd = "";
			backend.spNewsClickAction = "bund_promotion";
			backend.spNewsClickMessage = "Shop";
		}
	}
}
