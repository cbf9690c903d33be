/*
 * Boots the real host into a per-test data folder and checks the loading screen, intro, main-menu
 * buttons, options, badges and pause handling through typed commands and reads of static state.
 * Launch clears host state with HostRun.Fresh and runs Reload so prefs come from what was saved.
 * Unless asked not to, it then marks the intro and the first-run tutorial as done before
 * HostRun.Launch; a second Launch in the same test acts as a restart. Boots polls the screen dump
 * until the intro or the news appears, so tests need not know exact load times.
 */
using System;
using System.IO;
using System.Reflection;
using Fentaza.Framework;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start and the menus around the main menu, booted from the host's own scenes and driven by its typed commands.
	public class StartTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own GUID-named folder, which holds the "persistent",
		/// "streaming" and "elsewhere" subfolders.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));

		public StartTests()
		{
			// The engine is reset before any Launch, so the first boot starts from a clean engine.
			Engine.Reset();
		}

		public void Dispose()
		{
			HostRun.End(root);
		}

		// A player's start (as Program.Main does it) on this test's data folder, past the intro and the first run unless !introViewed (a new save); a second call is a restart, which forgets what was not saved.
		void Launch(bool introViewed = true)
		{
			HostRun.Fresh();
			Reload();
			if (introViewed)
			{
				// These flags are written and saved before HostRun.Launch, so the host reads them
				// at start and skips both the intro and the first-run tutorial.
				SecurePrefs.SetInt("intro_viewed", 1);
				SecurePrefs.SetInt("tutorial_firstrun", 1);
				SecurePrefs.Save();
			}
			HostRun.Launch(root);
		}

		// The saved prefs as a fresh process would read them.
		void Reload()
		{
			// The pref read happens while the paths point at the unused "elsewhere" folder, and
			// only then are the paths set back to "persistent", the folder the host saves to;
			// reversing these steps would read the prefs still held in memory.
			Application.SetDataPaths(Path.Combine(root, "elsewhere"), Path.Combine(root, "streaming"));
			SecurePrefs.GetInt("intro_viewed", 0);
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
		}

		static string Do(string line) { return HostRun.Do(line); }

		static string ToMainMenu() { return HostRun.ToMainMenu(); }

		static string Boots()
		{
			string screen = "";
			// Waits in 0.2 s steps up to 200 times (40 s of game time) and returns whichever dump
			// ended the loop, even if neither screen showed.
			for (int i = 0; i < 200 && !(screen = Do("screen")).Contains("Intro(Clone)") && !screen.Contains("News(Clone)"); i++) Do("wait 0.2");
			return screen;
		}

		[Fact]
		public void TheStartConnectsLoadsAndSyncsThenShowsTheMainMenuWithTheStageTitleAndNews()
		{
			Launch();
			string seen = "";
			float bar = 0f;
			// Runs at most 3000 single frames; the first three always run so InitLoading has time
			// to appear, and after that the loop stops once it is gone.
			for (int frame = 0; frame < 3000 && (frame < 3 || GameObject.Find("InitLoading") != null); frame++)
			{
				GameObject label = GameObject.Find("UI Root/InitLoading/Label");
				// A label's text is appended only when it differs from the last text appended, so
				// each loading phase is recorded once, with a leading bar.
				if (label != null && !seen.EndsWith(label.GetComponent<UILabel>().text)) seen += "|" + label.GetComponent<UILabel>().text;
				// Keeps the highest bar value seen, which must reach 0.9 before the loading screen
				// closes.
				if (label != null) bar = Mathf.Max(bar, GameObject.Find("UI Root/InitLoading/Bar").GetComponent<UISlider>().value);
				Engine.Step();
			}
			Assert.Equal("|Connecting...|Updating data...|Synchronizing...|Loading...", seen);
			Assert.Equal(0.9f, bar, 3);
			// The base database is copied into the persistent folder during the start.
			Assert.True(File.Exists(Path.Combine(root, "persistent", "base_data.db")));

			string screen = ToMainMenu();
			Assert.Contains("scene: MainScene", screen);
			Assert.Contains("button UI Root/Main(Clone)/MainMenu/BtnPlay", screen);
			Assert.NotNull(GameObject.Find("Title(Clone)"));
			Assert.NotNull(GameObject.Find("StageDisplay").GetComponent<StageDisplayManager>().currentStage);
			Assert.Equal(ApplicationController.AppState.MainMenu, ApplicationController.Instance.state);
			// The first start stamps a nonzero first-run timestamp into the prefs.
			Assert.True(SecurePrefs.GetInt("first_run_timestamp", 0) > 0);
		}

		[Fact]
		public void AFirstRunShowsTheIntroOnceThenTheMainMenu()
		{
			// Launch(false) skips the flag writes, so this new save shows the intro.
			Launch(false);
			Assert.Contains("button UI Root/Intro(Clone)/BtnSkip", Boots());
			Assert.Contains("tapped", Do("tap BtnSkip"));
			Assert.Contains("menu: MainMenu", ToMainMenu());
			// Skipping the intro saves intro_viewed as 1, so the second Launch(false), which
			// rereads the saved prefs, no longer shows the intro.
			Assert.Equal(1, (int)SecurePrefs.GetInt("intro_viewed", 0));
			Assert.Contains(AnalyticsCollector.Events, e => e.name == AnalyticsEvent.intro_first.ToString());

			Launch(false);
			Assert.DoesNotContain("Intro(Clone)", Boots());
		}

		[Fact]
		public void TheBackKeyOnTheMainMenuAsksToQuitAndTheTempleHubGoesBackToIt()
		{
			Launch();
			ToMainMenu();
			Do("key escape");
			string screen = Do("screen");
			Assert.Contains("Confirmation(Clone)/title: Quit", screen);
			Assert.Contains("Confirmation(Clone)/message: Are you sure?", screen);
			// No closes the quit confirmation and leaves the main menu running.
			Do("tap BtnNo");
			Assert.DoesNotContain("Confirmation(Clone)", Do("screen"));

			Do("tap SidePanel/BtnTemple");
			Do("wait 1");
			screen = Do("screen");
			Assert.Contains("scene: MenuScene", screen);
			Assert.Contains("menu: MenuHub", screen);
			Do("tap MenuHub/BtnAlmanac");
			Do("wait 1");
			Assert.Contains("menu: Almanac", Do("screen"));
			// Escape closes the Almanac back to the hub before BtnBack returns to MainScene.
			Do("key escape");
			Do("wait 1");
			Do("tap MenuHub/BtnBack");
			Do("wait 2");
			screen = Do("screen");
			Assert.Contains("scene: MainScene", screen);
			Assert.Contains("menu: MainMenu", screen);

			Do("key escape");
			Do("tap BtnYes");
			// Confirming the quit shows up only as Engine.QuitRequested.
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void TheTopBarAndCharacterPanelShowBalancesTokensLevelAndStamina()
		{
			Launch();
			ToMainMenu();
			Store.AddCoin(1500);
			Store.AddGem(25);
			BlessingManager.Instance.AddBlessing(BlessingType.blessing_zeus);
			// Balances changed directly in the store and the blessing manager appear on the top
			// bar after the short wait; 1500 coins read "1,500".
			Do("wait 0.1");
			string screen = Do("screen");
			Assert.Contains("TopPanel/Coin/Label: 1,500", screen);
			Assert.Contains("TopPanel/Gem/Label: 25", screen);
			Assert.Contains("TopPanel/Zeus: 1", screen);
			Assert.Contains("TopPanel/Hades: 0", screen);
			Assert.Contains("TopPanel/Level: 1", screen);
			Assert.Contains("CharacterPanel/BtnSpeedUp/Stamina: 5/5", screen);
			// Stamina is full at 5/5, so the timer reads FULL.
			Assert.Contains("CharacterPanel/Timer: FULL", screen);
		}

		[Fact]
		public void CheckAllRaisesTheBadgesOfTheMenus()
		{
			Launch();
			string screen = ToMainMenu();
			Assert.True(UIController.Instance.isSpinAvailable);
			Assert.Contains("SidePanel/BtnTemple/TempleMarker: !", screen);
			// The reward badge must be shown exactly when a daily bonus or a free chest is
			// available, whichever the current state is.
			Assert.Equal(UIController.Instance.isDailyBonusAvailable || UIController.Instance.isFreeChestAvailable, screen.Contains("MainMenu/BtnReward/RewardMarker: !"));

			Store.AddCoin(1000);
			// With 1000 more coins, CheckAll finds at least one affordable upgrade and raises the
			// hub's character badge.
			UIController.Instance.CheckAll();
			Do("wait 2");
			Assert.True(UIController.Instance.availableUpgrades > 0);
			Do("tap SidePanel/BtnTemple");
			Do("wait 1");
			screen = Do("screen");
			Assert.Contains("MenuHub/BtnCharacter/Marker: !", screen);
			Assert.Contains("MenuHub/BtnFortuneWheel/Marker: !", screen);
		}

		[Fact]
		public void OptionsAreKeptAcrossARestart()
		{
			Launch();
			ToMainMenu();
			Do("tap BtnOption");
			string screen = Do("screen");
			Assert.Contains("ToggleButton (on)", screen);
			Assert.Contains("ToggleMusic (on)", screen);
			// Each tap flips one option away from its default; the parallax change also opens a
			// message.
			Do("tap ToggleTouch");
			Do("tap ToggleMusic");
			Do("tap ToggleSound");
			Do("tap ToggleQuality");
			Do("tap ToggleParallax");
			screen = Do("screen");
			Assert.Contains("Message(Clone)/message: Parallax change only takes effect", screen);
			Assert.True(Audio2D.Instance.bgmMute && Audio2D.Instance.sfxMute);

			// The restart rereads the saved prefs, so every flipped option stays flipped: quality
			// level 0, the touch scheme on and the rest off.
			Launch();
			ToMainMenu();
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Do("tap BtnOption");
			screen = Do("screen");
			Assert.Contains("ToggleTouch (on)", screen);
			Assert.DoesNotContain("ToggleButton (on)", screen);
			Assert.DoesNotContain("ToggleMusic (on)", screen);
			Assert.DoesNotContain("ToggleSound (on)", screen);
			Assert.DoesNotContain("ToggleQuality (on)", screen);
			Assert.DoesNotContain("ToggleParallax (on)", screen);
			Assert.Equal("Touch", ControlScheme.GetControlString());
		}

		[Fact]
		public void TheMainMenuButtonsOpenRewardsNewsAndLevelSelect()
		{
			Launch();
			// Setting the first-run flag after Launch keeps BtnLevelSelect opening the level
			// select; on a first run it plays stage 0 at once, as StageTests shows.
			SecurePrefs.SetInt("tutorial_firstrun", 1);
			ToMainMenu();
			Do("tap MainMenu/BtnReward");
			Assert.Contains("button UI Root/RewardHub(Clone)/BtnClose", Do("screen"));
			Do("tap RewardHub(Clone)/BtnClose");
			Do("tap MainMenu/BtnNews");
			Assert.Contains("NewsHub(Clone)/Grid/NewsItem(Clone)/BtnView", Do("screen"));
			Do("tap NewsHub(Clone)/BtnClose");
			Do("tap MainMenu/BtnLevelSelect");
			string screen = Do("screen");
			Assert.Contains("LevelSelect(Clone)/stageName: The Gate", screen);
			Assert.Contains("LevelSelect(Clone)/stageCost: 1", screen);
			Do("tap LevelSelect(Clone)/BtnClose");
			Assert.DoesNotContain("LevelSelect(Clone)", Do("screen"));
		}

		[Fact]
		public void CreditsOpenFromTheSidePanelAndClose()
		{
			Launch();
			ToMainMenu();
			Do("tap BtnCredits");
			Assert.Contains("button UI Root/Credits(Clone)/BtnClose", Do("screen"));
			Do("tap Credits(Clone)/BtnClose");
			Assert.DoesNotContain("Credits(Clone)", Do("screen"));
		}

		[Fact]
		public void PauseSavesTheSessionAndSchedulesTheReminderAndResumeClearsIt()
		{
			Launch();
			ToMainMenu();
			// The pause command returns the scheduled notifications, here one 86400 s ahead.
			string paused = Do("pause");
			Assert.Contains("notification 1001 in 86400 s: Where are you?", paused);
			Assert.True(SecurePrefs.GetInt("last_session_end", 0) > 0);
			// The session's stamina total saved on pause is the full 5.
			Assert.Equal(5, (int)SecurePrefs.GetInt("session_stamina_total", 0));
			// Reload makes the reads below come from the prefs file the pause saved, not from
			// memory.
			Reload();
			Assert.Equal(1, (int)SecurePrefs.GetInt("intro_viewed", 0));
			Assert.True(SecurePrefs.GetInt("first_run_timestamp", 0) > 0);

			Do("resume");
			// Resume clears the schedule and cancels notification 1001.
			Assert.Empty(NativeNotification.scheduled);
			Assert.Contains(1001, NativeNotification.cancelled);
		}

		[Fact]
		public void MessageConfirmationAndGemConfirmationOpenAsTheGameAsks()
		{
			Launch();
			ToMainMenu();
			UIController.Instance.ShowMessage("One", "first");
			// The second message waits until the first one is dismissed with OK.
			UIController.Instance.ShowMessage("Two", "second");
			Do("wait 0.1");
			Assert.Contains("Message(Clone)/title: One", Do("screen"));
			Do("tap BtnOk");
			Assert.Contains("Message(Clone)/title: Two", Do("screen"));
			Do("tap BtnOk");

			Store.AddCoin(100);
			bool paid = false;
			// With 100 coins against a price of 300, the gem confirmation shows the 200-coin
			// shortfall.
			new NonStoreRequest("currency_coin", 300, () => paid = true).Buy();
			string screen = Do("screen");
			Assert.Contains("GemConfirmation(Clone)/coin: 200", screen);
			Do("tap GemConfirmation(Clone)/BtnYes");
			screen = Do("screen");
			// With no gems, Yes leads to Not Enough Gems and the purchase callback never runs.
			Assert.False(paid);
			Assert.Contains("Confirmation(Clone)/title: Not Enough Gems", screen);
			Do("key escape");
			Assert.DoesNotContain("Confirmation(Clone)/title", Do("screen"));
		}
	}
}
