/*
 * Drives the running game through HostRun's text commands and checks the text screen dumps it
 * returns. The commands used are tapping an object path, waiting some seconds, pressing a key,
 * repeating a sequence, quitting and reading the screen. Some steps call the game's managers
 * directly, to spend stamina, add gems, publish mission events or backdate saved timestamps, and
 * then check the result on screen or in saved data. Each test starts the host on its own new
 * temporary root and ends it in Dispose, so no test sees another's save. Checks are substring
 * matches against "path: value" lines in the dump.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The character screens and the cheat dialog, played from the host's start with the typed commands on a new save.
	public class CharacterScreenTests : IDisposable
	{
		/// <summary>
		/// A fresh folder for every test, because xUnit builds a new instance per test; the "N"
		/// format gives 32 hex digits with no dashes.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "chars-" + Guid.NewGuid().ToString("N"));

		public CharacterScreenTests()
		{
			HostRun.Start(root);
		}

		public void Dispose()
		{
			HostRun.End(root);
		}

		/// <summary>
		/// Returns the host's reply to the command, which is the screen dump for "screen" and error
		/// text for a failed tap.
		/// </summary>
		static string Do(string line) { return HostRun.Do(line); }

		/// <summary>
		/// The one-second wait lets the menu opened by the tap settle before the screen is read;
		/// the returned dump is often passed straight into Contains.
		/// </summary>
		static string Go(string button)
		{
			Do("tap " + button);
			Do("wait 1");
			return Do("screen");
		}

		[Fact]
		public void TheCheatDialogFromTheHubChangesCoinsGemsLevelsHeroesRelicsAndStages()
		{
			Go("SidePanel/BtnTemple");
			// The cheat menu is reached from MenuHub, which the temple button opened.
			Assert.Contains("menu: Cheat", Go("MenuHub/BtnCheat"));
			// Poor comes before Rich, so the 100,000 coins and 1,000 gems asserted later come from
			// the Rich button alone.
			Do("tap BtnInstantPoor");
			Do("tap BtnInstantRich");
			Do("tap BtnAddSpartan");
			// A single AddSpartan tap must already show level 2 inside the dialog; the same level
			// is checked on the character screen later.
			Assert.Contains("Cheat/SpartanLvl: 2", Do("screen"));
			Do("tap BtnGiveRelic3");
			// Tapped twice: the later check counts exactly one 3-star slot per relic, so the
			// second tap must not add extra slots.
			Do("tap BtnGiveRelic3");
			Do("tap BtnUnlockAllStage");
			// Escape closes the cheat dialog and returns to MenuHub; the wait lets that transition
			// finish.
			Do("key escape");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Contains("menu: MenuHub", screen);
			Assert.Contains("TopPanel/Coin/Label: 100,000", screen);
			Assert.Contains("TopPanel/Gem/Label: 1,000", screen);
			Assert.Contains("TopPanel/Zeus: 10", screen);
			Assert.Contains("Characters/00.Leon/Level: 2", Go("MenuHub/BtnCharacter"));
			// Read from the managers rather than from the screen: the number of 3-star slots must
			// equal the number of relics.
			Assert.Equal(RelicManager.GetAllRelics().Count, PlayerDataManager.Instance.GetAllRelicSlot().Count(s => s.star == 3));
			Assert.True(StageManager.IsUnlocked(1) && StageManager.IsUnlocked(2));

			Do("tap 01.Ariadne/Btn");
			// With 1,000 gems the purchase goes through, and the Buy button is gone afterwards.
			Do("tap Character/BtnBuy");
			Assert.DoesNotContain("Character/BtnBuy", Do("screen"));
			Do("key escape");
			Do("wait 1");
			Go("MenuHub/BtnCheat");
			// Deleting the hero and then zeroing gems must make the Buy button return; the gem
			// label reading 0 confirms that Poor applied.
			Do("tap BtnDeleteArcher");
			Do("tap BtnInstantPoor");
			Do("key escape");
			Do("wait 1");
			Assert.Contains("TopPanel/Gem/Label: 0", Do("screen"));
			Go("MenuHub/BtnCharacter");
			Do("tap 01.Ariadne/Btn");
			Assert.Contains("Character/BtnBuy", Do("screen"));
		}

		[Fact]
		public void UpgradesAreBoughtWithCoinsSavedGiveTheirBonusAtLevel5AndActInAStage()
		{
			Go("CharacterPanel/BtnCharacter");
			// On a new save the first upgrade reads 100 and the buy fails with the Not Enough
			// Coins dialog.
			Assert.Contains("Upgrade(Clone)/Info/Current: 100", Go("Character/BtnUpgrade"));
			Do("tap Upgrade(Clone)/Info/BtnBuy");
			Do("wait 1");
			Assert.Contains("GemConfirmation(Clone)/title: Not Enough Coins", Do("screen"));
			// Closes the dialog, then the upgrade panel, then the Character menu, so the cheat can
			// be opened from the hub.
			Do("tap BtnNo");
			Do("tap Upgrade(Clone)/BtnClose");
			Do("key escape");
			Do("wait 1");
			Go("MenuHub/BtnCheat");
			Do("tap BtnInstantRich");
			Do("key escape");
			Do("wait 1");
			// Once the coins are there, the upgrade button shows its "!" marker.
			Assert.Contains("Character/BtnUpgrade/Marker: !", Go("MenuHub/BtnCharacter"));
			Go("Character/BtnUpgrade");
			// Four buys move 100 to 140 in steps of 10. A fifth reaches 150 at level 5, where the
			// bonus text changes and BtnBuy disappears; 100,000 − 96,900 = 3,100 coins spent over
			// the five buys.
			Do("repeat 4 tap Upgrade(Clone)/Info/BtnBuy; wait 0.5");
			string screen = Do("screen");
			Assert.Contains("Upgrade(Clone)/Info/Current: 140", screen);
			Assert.Contains("Upgrade(Clone)/Info/Bonus: A bonus every 5 levels", screen);
			Do("tap Upgrade(Clone)/Info/BtnBuy");
			Do("wait 0.5");
			screen = Do("screen");
			Assert.Contains("Upgrade(Clone)/Info/Current: 150", screen);
			Assert.Contains("Upgrade(Clone)/Info/Bonus: Dodge 5% of the attacks", screen);
			Assert.DoesNotContain("Upgrade(Clone)/Info/BtnBuy", screen);
			Assert.Contains("Upgrade(Clone)/Coin: 96,900", screen);
			// The saved level of the first upgrade of hero 0 must be 5 after the five buys.
			Assert.Equal(5, (int)PlayerDataManager.Instance.GetUpgradeData(0)[0]);

			Do("tap Upgrade(Clone)/BtnClose");
			Do("tap Character/BtnPlay");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			// The bought health carries into play: HP 150/150 after the stage loads.
			Assert.Contains("InGameMenu/Hp: 150/150", Do("screen"));
		}

		[Fact]
		public void SpeedUpRefillsStaminaWithGemsOrAVideoAndAPointComesBackEachPeriodAlsoAfterARestart()
		{
			PlayerCharacter leon = CharacterManager.selectedCharacter;
			// With full stamina the speed-up tap opens nothing.
			Do("tap CharacterPanel/BtnSpeedUp");
			Assert.DoesNotContain("SpeedUp(Clone)", Do("screen"));
			// Spending all 5 points gives 0/5, which makes the speed-up dialog open.
			CharacterManager.UseStamina(leon, 5);
			Do("wait 2");
			Assert.Contains("CharacterPanel/BtnSpeedUp/Stamina: 0/5", Do("screen"));
			Do("tap CharacterPanel/BtnSpeedUp");
			Assert.Contains("SpeedUp(Clone)/BtnGem/Price: 10", Do("screen"));
			Do("tap SpeedUp(Clone)/BtnGem");
			Do("wait 1");
			Assert.Contains("You need more gems. Visit the shop?", Do("screen"));
			Do("tap BtnNo");
			// The refused purchase shows that the new save cannot cover the price of 10, so
			// exactly 10 gems are added; the gem label at 0 afterwards shows all of them were
			// spent.
			Store.AddGem(10);
			Do("tap SpeedUp(Clone)/BtnGem");
			Do("wait 1");
			string screen = Do("screen");
			Assert.DoesNotContain("SpeedUp(Clone)", screen);
			Assert.Contains("CharacterPanel/BtnSpeedUp/Stamina: 5/5", screen);
			Assert.Contains("TopPanel/Gem/Label: 0", screen);

			// 5 − 2 = 3/5, and the video refill brings it back to 5/5 without gems.
			CharacterManager.UseStamina(leon, 2);
			Go("CharacterPanel/BtnCharacter");
			Assert.Contains("Character/StaminaBox/Stamina: 3/5", Do("screen"));
			Do("tap Character/StaminaBox/Timer/BtnSpeedUp");
			Do("tap SpeedUp(Clone)/BtnVideo");
			Do("wait 1");
			Assert.Contains("Character/StaminaBox/Stamina: 5/5", Do("screen"));

			CharacterManager.UseStamina(leon, 3);
			// Stamina drops from 5 to 2. Moving the last-added stamp back 600 seconds earns one
			// point, so the panel reads 3/5 after returning from the hub.
			PlayerDataManager.Instance.data.lastAdded[leon.id] -= 600;
			Do("key escape");
			Do("wait 1");
			Do("tap MenuHub/BtnBack");
			Do("wait 2");
			Assert.Contains("CharacterPanel/BtnSpeedUp/Stamina: 3/5", Do("screen"));
			// A further 1200 seconds earns two more points. The save before quitting keeps the
			// backdated stamp across the restart, where 3 + 2 = 5/5.
			PlayerDataManager.Instance.data.lastAdded[leon.id] -= 1200;
			PlayerDataManager.Instance.SavePlayerData();
			Do("quit");
			HostRun.Start(root);
			Assert.Contains("CharacterPanel/BtnSpeedUp/Stamina: 5/5", Do("screen"));
		}

		[Fact]
		public void InfoShowsTheHerosTutorialWhichClosesByItsButtonOrTheBackKey()
		{
			Go("CharacterPanel/BtnCharacter");
			Assert.Contains("TutorialHoplite(Clone)/Page: tutorial_hoplite", Go("Character/BtnInfo"));
			// Escape closes only the tutorial page and leaves the Character menu open.
			Do("key escape");
			Do("wait 1");
			string screen = Do("screen");
			Assert.DoesNotContain("TutorialHoplite(Clone)", screen);
			Assert.Contains("menu: Character", screen);
			Do("tap 02.Zoe/Btn");
			Do("wait 1");
			// Each hero has its own tutorial page, so switching to 02.Zoe opens the oracle page
			// instead of the hoplite one.
			Assert.Contains("TutorialOracle(Clone)/Page: tutorial_oracle", Go("Character/BtnInfo"));
			Do("tap TutorialOracle(Clone)/BtnClose");
			Do("wait 1");
			Assert.DoesNotContain("TutorialOracle(Clone)", Do("screen"));
		}

		[Fact]
		public void MissionsShowTheHerosProgressARunAdvancesThemAndACompletedOneShowsItsMessageAndUnlocksItsSkin()
		{
			string screen = Go("CharacterPanel/BtnQuest");
			Assert.Contains("Quest(Clone)/Missions/MissionBar(Clone)/Desc: Kill 100 zombies", screen);
			// A new save starts the kill mission with all 100 left.
			Assert.Contains("MissionBar(Clone)/Progress/Label: [00FF00]100[-] to go", screen);
			Do("tap Quest(Clone)/BtnClose");
			// Publishing 97 kills leaves 3, so a few kills in the stage complete the mission.
			MissionManager.Instance.Publish("Kill", 97);
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			// Up to 30 rounds of left and right attacks, stopping as soon as the mission message
			// appears; screen keeps the last dump read.
			for (int i = 0; i < 30 && !(screen = Do("screen")).Contains("MissionMessage(Clone)"); i++)
				Do("repeat 2 press LeftBtn; release LeftBtn; tap AttackBtn; wait 0.3; press RightBtn; release RightBtn; tap AttackBtn; wait 0.3");
			Assert.Contains("MissionMessage(Clone)/Label: Kill 100 zombies", screen);
			// A positive store balance of the skin shows that completing the mission unlocked it.
			Assert.True(Store.GetBalance("skin_hoplite_bronze") > 0);

			// Pause, end and return to the main menu so the character screens can be checked after
			// the run.
			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 5");
			Do("tap BtnMain");
			Do("wait 3");
			Go("CharacterPanel/BtnCharacter");
			Do("tap Character/BtnNextSkin");
			screen = Go("Character/BtnMission");
			// The unlocked skin shows with no Buy button, and its mission reads Complete with no
			// Skip button.
			Assert.Contains("Skin: Bronze Hoplite", screen);
			Assert.DoesNotContain("Character/BtnBuy", screen);
			Assert.Contains("MissionBar(Clone)/Progress/Label: Complete", screen);
			Assert.DoesNotContain("MissionBar(Clone)/BtnSkip", screen);
			Do("tap Quest(Clone)/BtnClose");
			Do("tap 01.Ariadne/Btn");
			Do("wait 1");
			// The unowned second hero lists no mission bars at all.
			Assert.DoesNotContain("MissionBar(Clone)", Go("Character/BtnMission"));
		}

		[Fact]
		public void AMissionCompletedWhileTheMissionsAreSavedLeavesLaterPublishesCounted()
		{
			// Five frames pass between the first Jump and the Fever publish.
			MissionManager.Instance.Publish("Jump", 1);
			for (int i = 0; i < 5; i++) Engine.Step();
			MissionManager.Instance.Publish("Fever", 3);
			Do("wait 1");
			MissionManager.Instance.Publish("Jump", 1);
			Do("wait 1");
			// Both Jump publishes of 1 must be counted, 1 + 1 = 2.0, even with the Fever publish
			// and its save falling between them.
			Assert.Equal(2.0, Convert.ToDouble(SQLite.ExecuteQuery("SELECT progress FROM unlockables WHERE id = 1", true)[0]["progress"]));
		}

		[Fact]
		public void TheCharacterMenuOffersSpeedUpSelectAndTheLockTextOnlyWhereTheyApplyAndOpensOwnedSkinsPadlocks()
		{
			string screen = Go("CharacterPanel/BtnCharacter");
			Assert.Contains("Character/StaminaBox/Stamina: 5/5", screen);
			// At full stamina the menu offers no speed-up button.
			Assert.DoesNotContain("BtnSpeedUp", screen);
			Do("tap Character/BtnNextSkin");
			Assert.Contains("Character/Preview/Lock/Label: Kill 100 zombies", Do("screen"));
			Do("tap Character/BtnPrevSkin");
			Assert.DoesNotContain("Kill 100 zombies", Do("screen"));
			Go("02.Zoe/Btn");
			// BtnSelect is tapped on 02.Zoe, yet the top icon must stay icon_hoplite, so the
			// selected hero must not change there.
			Do("tap BtnSelect");
			Assert.Contains("TopPanel/CharIcon: icon_hoplite", Do("screen"));

			// Five gems are added before Ariadne's Buy; afterwards her skin shows with no lock.
			Store.AddGem(5);
			Go("01.Ariadne/Btn");
			Do("tap Character/BtnBuy");
			screen = Go("01.Ariadne/Btn");
			Assert.Contains("Character/Skin: Huntress", screen);
			Assert.DoesNotContain("Character/Preview/Lock", screen);
			// Completing the kill mission through the manager must remove the padlock from the
			// bronze skin.
			MissionManager.Instance.Publish("Kill", 100);
			Do("wait 1");
			Go("00.Leon/Btn");
			screen = Go("Character/BtnNextSkin");
			Assert.Contains("Character/Skin: Bronze Hoplite", screen);
			Assert.DoesNotContain("Character/Preview/Lock", screen);

			// After one point is spent, the Character menu's timer offers the speed-up dialog with
			// its gem button.
			CharacterManager.UseStamina(CharacterManager.GetCharacter(0), 1);
			Do("wait 1");
			Assert.Contains("SpeedUp(Clone)/BtnGem", Go("Character/StaminaBox/Timer/BtnSpeedUp"));
		}
	}
}
