using UnityEngine;

namespace Host
{
	// The Character menu's dialogs: upgrades (the four tabs, the info panel, buying), the stamina refill (gems or a video), each hero's tutorial (its info) and the missions.
	public static partial class Boot
	{
		// The character's head (icon, level, name, experience) and the wallet, as UpgradeDialog and QuestDialog show them.
		static void CharacterHead(GameObject d, out UI2DSprite icon, out UILabel level, out UILabel name, out UISlider exp, out UILabel expNumber, out UILabel coin, out UILabel gem)
		{
			icon = Build.Child<UI2DSprite>(d, "CharIcon");
			level = Build.Label(d, "Level");
			name = Build.Label(d, "Name");
			exp = Build.Child<UISlider>(d, "Exp");
			expNumber = Build.Label(d, "ExpNumber");
			coin = Build.Label(d, "Coin");
			gem = Build.Label(d, "Gem");
		}

		static GameObject UpgradeDialog()
		{
			UpgradeDialog dialog = Dialog<UpgradeDialog>("Upgrade");
			GameObject d = dialog.gameObject;
			CharacterHead(d, out dialog.characterIcon, out dialog.characterLevel, out dialog.characterName, out dialog.expSlider, out dialog.expNumber, out dialog.coinLabel, out dialog.gemLabel);
			string[] tabs = { "Health", "Damage", "Special", "Skill" };
			dialog.upgradeBtn = new UIToggle[tabs.Length];
			dialog.upgradeBG = new UISprite[tabs.Length];
			dialog.upgradeIcon = new UISprite[tabs.Length];
			dialog.upgradeMarkers = new GameObject[tabs.Length];
			for (int i = 0; i < tabs.Length; i++)
			{
				UIToggle tab = dialog.upgradeBtn[i] = Build.Toggle(d, "Tab" + tabs[i], dialog, "ChangeUpgrade", false, 5);
				dialog.upgradeBG[i] = tab.gameObject.AddComponent<UISprite>();
				dialog.upgradeIcon[i] = Build.Child<UISprite>(tab.gameObject, "Icon");
				dialog.upgradeMarkers[i] = Build.Marker(tab.gameObject, "Marker", "!");
			}
			dialog.btnSprites = new[] { "upgrade_btn_0", "upgrade_btn_1", "upgrade_btn_2" };
			dialog.panelSprites = new[] { "upgrade_panel_0", "upgrade_panel_1", "upgrade_panel_2" };
			dialog.normalSlider = "upgrade_slider";
			dialog.maxSlider = "upgrade_slider_max";
			GameObject info = Build.Child(d, "Info");
			dialog.statBG = info.AddComponent<UISprite>();
			dialog.infoOrnament = Build.Marker(info, "Ornament");
			dialog.infoIcon = Build.Child<UISprite>(info, "Icon");
			dialog.infoName = Build.Label(info, "Name");
			dialog.infoDesc = Build.Label(info, "Desc");
			dialog.current = Build.Label(info, "Current");
			dialog.arrow = Build.Child(info, "Arrow");
			dialog.next = Build.Label(info, "Next");
			dialog.infoBonus = Build.Label(info, "Bonus");
			dialog.nbLabel = Build.Label(info, "NextBonusLabel", "Next bonus").gameObject;
			dialog.nextBonus = Build.Child<UISlider>(info, "NextBonus");
			dialog.sliderSprite = dialog.nextBonus.gameObject.AddComponent<UISprite>();
			dialog.buyUpgradeBtn = Build.Button(info, "BtnBuy", dialog, "BuyUpgrade").gameObject;
			dialog.upgradePrice = Build.Label(dialog.buyUpgradeBtn, "Price");
			dialog.upgradeEffect = Build.Marker(d, "UpgradeEffect");
			dialog.bonusEffect = Build.Marker(d, "BonusEffect");
			dialog.infoLock = info.AddComponent<UILock>();
			dialog.infoLock.destroyOnEmpty = false;
			dialog.infoLock.lockObj = Build.Marker(info, "Lock");
			dialog.infoLock.lockAnim = dialog.infoLock.lockObj.AddComponent<Animator>();
			CloseButton(dialog);
			return d;
		}

		// The stamina refill: its gem price, a button paying gems (free inside its tutorial, whose module the tutorials set) and one playing a video.
		static GameObject SpeedUpDialog(SpeedUpDialog dialog)
		{
			GameObject d = dialog.gameObject;
			dialog.price = Build.Label(Build.Button(d, "BtnGem", dialog, "SpeedUpByCoin").gameObject, "Price");
			dialog.module = Module("SpeedUp");
			Build.Button(d, "BtnVideo", dialog, "SpeedUpByVideo");
			CloseButton(dialog);
			return d;
		}

		// Each hero's tutorial, shown by the Character menu's BtnInfo (the character table names it): a page (blank art) and its close button.
		static void HeroTutorials()
		{
			foreach (string who in new[] { "Hoplite", "Archer", "Oracle" })
			{
				GameObject page = Build.Resource("Tutorial" + who);
				page.AddComponent<UIWidget>().depth = 10;
				BaseMenu menu = page.AddComponent<BaseMenu>();
				menu.destroyOnExit = true;
				Build.Child<UI2DSprite>(page, "Page").sprite2D = Build.Sprite("tutorial_" + who.ToLowerInvariant());
				CloseButton(menu);
			}
		}

		// The missions: the character's head, a grid of bars cloned from a template (description, progress, skip) and the close button.
		static GameObject QuestDialog(QuestDialog dialog)
		{
			GameObject d = dialog.gameObject;
			CharacterHead(d, out dialog.characterIcon, out dialog.characterLevel, out dialog.characterName, out dialog.expSlider, out dialog.expNumber, out dialog.coinLabel, out dialog.gemLabel);
			dialog.grid = Build.Child<UIGrid>(d, "Missions");
			dialog.template = Build.Marker(d, "MissionBar");
			QuestCard card = dialog.template.AddComponent<QuestCard>();
			Build.Label(dialog.template, "Desc");
			card.progress = Build.Child<UISlider>(dialog.template, "Progress");
			card.progressLabel = Build.Label(card.progress.gameObject, "Label");
			UIButton skip = Build.Button(dialog.template, "BtnSkip", dialog, "SkipMission");
			skip.onClick[0].parameters = new Object[] { skip.gameObject };
			CloseButton(dialog);
			return d;
		}
	}
}
