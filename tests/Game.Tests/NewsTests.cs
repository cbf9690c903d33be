/*
 * Drives the game through HostRun's text commands ("screen", "tap", "wait", "pause", "resume",
 * "analytics", "page", "notification") and asserts on the text each command returns. Each test
 * gets its own temporary root. Persistent data, streaming data and any edited copy of the server
 * tables live under that root. Tests that change server data call ServerWithNews, or point
 * PlayerIO.ServerFolder elsewhere, before the game starts, so the start reads the edited tables.
 * Dispose puts the original server folder back and ends the run at this root, so no test leaks its
 * server or host state into the next one.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using PlayerIOClient;
using Xunit;

namespace Game.Tests
{
	// The news, their actions, event quests, notifications, analytics, the start's other branches and More Games, played from the host's start.
	public class NewsTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so every test gets a fresh, unique folder
		/// under the temp path.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "news-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Captured at construction so Dispose can restore it and ServerWithNews can tell whether a
		/// copy has already been made.
		/// </summary>
		readonly string serverFolder = PlayerIO.ServerFolder;

		public void Dispose()
		{
			// PlayerIO.ServerFolder is static, so leaving a redirected folder here would send
			// later tests to a missing or edited server.
			PlayerIO.ServerFolder = serverFolder;
			HostRun.End(root);
		}

		/// <summary>
		/// Returns the host's reply text, which the tests search for object paths and labels.
		/// </summary>
		static string Do(string line) { return HostRun.Do(line); }

		// A returning player's start up to the first dialog over the loading screen or the main menu; returns that screen.
		string StartUntil(string shown)
		{
			// The data paths and prefs are set after the reset and before Launch, so the intro and
			// the first-run tutorial are skipped on this start.
			HostRun.Fresh();
			UnityEngine.Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			SecurePrefs.SetInt("intro_viewed", 1);
			SecurePrefs.SetInt("tutorial_firstrun", 1);
			HostRun.Launch(root);
			string screen = "";
			// Polls at most 300 times with 0.2 s waits, about 60 s of game time. The assignment
			// inside the condition keeps the last screen read, so the caller gets that screen even
			// if the wanted text never appears and asserts on it.
			for (int i = 0; i < 300 && !(screen = Do("screen")).Contains(shown); i++) Do("wait 0.2");
			return screen;
		}

		/// <summary>
		/// Builds one "id": {...} member for ServerWithNews. Values are pasted without escaping, so
		/// titles and actions must not contain quotes. The default validity_end lies far past
		/// validity_start, so the news stays listed.
		/// </summary>
		static string NewsObject(int id, string title, string action, long end = 4102444800)
		{
			return "\"" + id + "\": { \"id\": " + id + ", \"image_url\": \"\", \"title\": \"" + title + "\", \"message\": \"\", \"detail_dialog\": \"Dialogs/NewsDetail\", \"add_param\": \"\", \"click_action\": \"" + action + "\", \"click_message\": \"Go\", \"validity_start\": 1500000000, \"validity_end\": " + end + " }";
		}

		// A copy of the server stand-in's tables with these news objects added ("KEY": {...}).
		void ServerWithNews(string objects)
		{
			// The copy is made only once per test, so later calls edit the same copy and their
			// news add up. TheGameSyncsAgain relies on this to reach 8, 9 and then 10 items.
			if (PlayerIO.ServerFolder == serverFolder)
			{
				PlayerIO.ServerFolder = Path.Combine(root, "server");
				Directory.CreateDirectory(PlayerIO.ServerFolder);
				foreach (string file in Directory.GetFiles(serverFolder))
					File.Copy(file, Path.Combine(PlayerIO.ServerFolder, Path.GetFileName(file)));
			}
			string news = Path.Combine(PlayerIO.ServerFolder, "news.json");
			string text = File.ReadAllText(news);
			// The last '}' closes the whole file and the one before it closes the news map.
			// Cutting there keeps everything up to the last existing entry's closing brace. The
			// new objects are then appended after a comma and both braces are written back. A
			// comma is always added, so the map must already hold at least one entry.
			int end = text.LastIndexOf('}', text.LastIndexOf('}') - 1);
			File.WriteAllText(news, text.Substring(0, end).TrimEnd() + ",\n" + objects + "\n\t}\n}");
		}

		[Fact]
		public void TheHubListsTheNewsWithTheirImagesAndANewsHeldBackTodayDoesNotPopAgain()
		{
			HostRun.Fresh();
			UnityEngine.Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			SecurePrefs.SetInt("intro_viewed", 1);
			SecurePrefs.SetInt("tutorial_firstrun", 1);
			// This also skips the navigation tutorial, so the News popup is the first thing shown
			// over the menu.
			SecurePrefs.SetInt("tutorial_navigation", 1);
			HostRun.Launch(root);
			for (int i = 0; i < 300 && !Do("screen").Contains("News(Clone)/BtnClose"); i++) Do("wait 0.2");
			// Holds the first news back for today, which the second start below checks.
			Do("tap News(Clone)/ToggleDontDisplay");
			HostRun.ToMainMenu();

			Do("tap BtnNews");
			string screen = Do("screen");
			// Seven news items are listed, each with a 200x100 image.
			Assert.Equal(7, Regex.Matches(screen, @"image UI Root/NewsHub\(Clone\)/Grid/NewsItem\(Clone\)/Image: 200x100").Count);
			// The second item opens an EventDetail dialog with its quest card at zero progress.
			Do("tap BtnView#2");
			screen = Do("screen");
			Assert.Contains("EventDetail(Clone)/title: Zombie Hunt", screen);
			Assert.Contains("EventDetail(Clone)/QuestCard/ProgressLabel: 5 more for Coin", screen);

			// The next start pops the news from the second on: the first was held back for today.
			Do("quit");
			// Neither the data paths nor the prefs are set again, so this start depends on the
			// first run's saved state, including the held-back flag.
			HostRun.Fresh();
			HostRun.Launch(root);
			for (int i = 0; i < 300 && !Do("screen").Contains("News(Clone)/BtnDetails"); i++) Do("wait 0.2");
			Do("tap News(Clone)/BtnDetails");
			Assert.Contains("EventDetail(Clone)/title: Zombie Hunt", Do("screen"));
		}

		[Fact]
		public void EachNewsActionOpensItsDialogOrMenu()
		{
			HostRun.Start(root);
			// Indexed by news position minus one. Empty entries are skipped in the loop because
			// those actions leave the main menu; they are checked after it (6 opens Character, 3
			// opens FortuneWheel).
			string[] expected = { "LevelSelect(Clone)/stageName: Trial of Olympus", "QuestCard(Clone)/Progress/Tier3/Goal: 40", "", "TabGem (on)", "TabBundle (on)", "", "TabChest (on)" };
			for (int i = 1; i <= 7; i++)
			{
				if (expected[i - 1] == "") continue;
				Do("tap BtnNews");
				Do("tap BtnView#" + i);
				Do("tap BtnAction");
				Do("wait 1");
				string screen = Do("screen");
				Assert.Contains(expected[i - 1], screen);
				Assert.DoesNotContain("NewsHub(Clone)", screen);
				// Closes whichever dialog the action opened, so the next round's BtnNews can be
				// tapped.
				foreach (string close in new[] { "LevelSelect(Clone)/BtnClose", "QuestCard(Clone)/BtnClose", "Shop(Clone)/BtnClose" })
					if (screen.Contains(close)) Do("tap " + close);
				Do("wait 1");
			}

			Do("tap BtnNews");
			Do("tap BtnView#6");
			Do("tap BtnAction");
			Do("wait 3");
			Assert.Contains("menu: Character", Do("screen"));
			// Escape leaves the Character menu. From there the hub is reopened with BtnNewsHub
			// rather than BtnNews.
			Do("key escape");
			Do("wait 2");
			Do("tap BtnNewsHub");
			Do("tap BtnView#3");
			Do("tap BtnAction");
			Do("wait 3");
			Assert.Contains("menu: FortuneWheel", Do("screen"));
		}

		[Fact]
		public void AnExpiredNewsIsNotListedAMissingStageLeavesTheDetailsOpenAndAMissingQuestShowsNoCard()
		{
			// News 8 expired one second after it started, news 9 points at stage 4242 and news 10
			// at quest_event 99.
			ServerWithNews(
				"\"8\": { \"id\": 8, \"image_url\": \"\", \"title\": \"Old\", \"message\": \"Gone.\", \"detail_dialog\": \"Dialogs/NewsDetail\", \"add_param\": \"\", \"click_action\": \"stage 100\", \"click_message\": \"Play\", \"validity_start\": 1500000000, \"validity_end\": 1500000001 },\n" +
				"\"9\": { \"id\": 9, \"image_url\": \"\", \"title\": \"Lost Stage\", \"message\": \"No such stage.\", \"detail_dialog\": \"Dialogs/NewsDetail\", \"add_param\": \"\", \"click_action\": \"stage 4242\", \"click_message\": \"Play\", \"validity_start\": 1500000000, \"validity_end\": 4102444800 },\n" +
				"\"10\": { \"id\": 10, \"image_url\": \"\", \"title\": \"Past Hunt\", \"message\": \"A quest that is over.\", \"detail_dialog\": \"Dialogs/NewsDetail\", \"add_param\": \"\", \"click_action\": \"quest_event 99\", \"click_message\": \"Join\", \"validity_start\": 1500000000, \"validity_end\": 4102444800 }");
			HostRun.Start(root);

			Do("tap BtnNews");
			string screen = Do("screen");
			// The seven existing news items plus 9 and 10 make nine; the expired 8 is not listed.
			Assert.Equal(9, Regex.Matches(screen, @"NewsItem\(Clone\)/BtnView").Count);
			// With 8 dropped, position 8 is Lost Stage and position 9 is Past Hunt.
			Do("tap BtnView#8");
			Assert.Contains("NewsDetail(Clone)/title: Lost Stage", Do("screen"));
			Do("tap BtnAction");
			screen = Do("screen");
			Assert.Contains("NewsDetail(Clone)/title: Lost Stage", screen);
			Assert.DoesNotContain("LevelSelect(Clone)", screen);

			// A quest the server no longer has: "Join" closes the news and shows no card.
			Do("tap NewsDetail(Clone)/BtnClose");
			Do("tap BtnView#9");
			Do("tap BtnAction");
			screen = Do("screen");
			Assert.DoesNotContain("NewsDetail(Clone)", screen);
			Assert.DoesNotContain("QuestCard(Clone)", screen);
		}

		[Fact]
		public void AnEventStageRunAddsItsOliveBranchesToTheQuestOnTheServerAndPaysTheTierReached()
		{
			HostRun.Start(root);
			Do("tap BtnNews");
			// The first news item opens the stage select for the event stage.
			Do("tap BtnView#1");
			Do("tap BtnAction");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			string end = HostRun.FightToTheEnd();

			int olives = RecordMonitor.record.collectedItems["collectible_0"];
			// At least 5 olives reach the first (Coin) tier, and fewer than 20 stay below the Gem
			// tier, so the labels below hold.
			Assert.InRange(olives, 5, 19);
			Assert.Contains("WinDialog(Clone)/Title: Stage clear!", end);
			Assert.Contains("QuestCard(Clone)/Progress/Tier1/Check: done", end);
			// For example, 7 olives give "13 more for Gem".
			Assert.Contains("QuestCard(Clone)/ProgressLabel: " + (20 - olives) + " more for Gem", end);
			// The first tier pays 500 coins on top of the coins picked up in the run.
			Assert.Equal(RecordMonitor.coinCollected + 500, Store.coin);
			// The server's saved progress for quest "1" equals the olives collected.
			Assert.Matches("\"1\":\\s*" + olives + "\\b", File.ReadAllText(Path.Combine(root, "persistent", "BigDB", "eventprogress.json")));
			Assert.Contains("analytics: event_reward_get event_milestone=event_milestone_01 event_id=event_id_0001", Do("analytics"));

			// The next start reads the progress back from the server: the card in the quest's news shows it.
			Do("quit");
			HostRun.Start(root);
			Do("tap BtnNews");
			Do("tap BtnView#2");
			Assert.Contains("EventDetail(Clone)/QuestCard/ProgressLabel: " + (20 - olives) + " more for Gem", Do("screen"));
		}

		[Fact]
		public void AStageRunSendsItsStartWavesTheHerosDeathAndItsFinish()
		{
			HostRun.Start(root);
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			// With no input for 50 s the hero dies, so the run ends in defeat and its finish event
			// is sent.
			Do("wait 50");
			Assert.Contains("LoseDialog(Clone)/Title: Defeated", Do("screen"));

			string analytics = Do("analytics");
			Assert.Contains("analytics: stage_start stage_name=stage_story_000", analytics);
			Assert.Contains("analytics: wave_new stage_name=stage_story_000 wave_trigger=wave_trigger_timeout wave_interval=8 wave_counter=2", analytics);
			Assert.Contains("analytics: character_killed stage_name=stage_story_000 character_name=character_name_leon zombie_name=zombie_name_zombie", analytics);
			Assert.Contains("analytics: stage_finish stage_name=stage_story_000 stage_won=FALSE stage_is_latest=TRUE", analytics);
			Assert.Contains("analytics: stage_finish_post stage_name=stage_story_000 event_item_gain=0", analytics);
		}

		[Fact]
		public void PauseSchedulesTheStaminaAndReminderNotificationsResumeClearsThemAndATappedOnesSourceReachesTheGame()
		{
			HostRun.Fresh();
			UnityEngine.Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			HostRun.Launch(root);
			// Sent to the background while still loading: nothing to schedule yet.
			Assert.Equal("paused", Do("pause"));
			Do("resume");
			HostRun.ToMainMenu();
			Do("tap BtnLevelSelect");
			Do("wait 4");

			// Once past the start, pausing schedules notification 0 in 600 s and notification 1001
			// in 86400 s.
			string paused = Do("pause");
			Assert.Contains("notification 0 in 600 s: Hooray! / Leon is fully rested!", paused);
			Assert.Contains("notification 1001 in 86400 s: Where are you? / Your warriors are waiting for you.", paused);
			Assert.Equal("resumed; notifications scheduled: 0", Do("resume"));
			Do("pause");
			// Simulates opening notification 0. Its source is passed to the game, and afterwards
			// nothing is left scheduled.
			Assert.Contains("session source: session_source_leon_full", Do("notification 0"));
			Assert.Equal("session_source_leon_full", Notification.NotificationSource);
			Assert.Empty(NativeNotification.scheduled);
		}

		[Fact]
		public void MoreGamesShowsTheWebViewWhichBlocksInputUntilThePageClosesItOrItsCloseButton()
		{
			HostRun.Start(root);
			Do("tap SidePanel/BtnMoreGames");
			Do("wait 1");
			Assert.Contains("web view UI Root/Main(Clone)/MainMenu/SidePanel: http://m.games.example/moregames-android", Do("screen"));
			// While the web view is shown, taps on other UI are dropped.
			Assert.StartsWith("dropped: input is blocked", Do("tap SidePanel/BtnOption"));
			// Another message from the page leaves the view as it is.
			Do("page uniwebview://refresh");
			Assert.Contains("web view", Do("screen"));
			// Closing from the page itself removes the view and lets taps through again.
			Do("page uniwebview://closepage");
			Assert.DoesNotContain("web view", Do("screen"));
			Assert.StartsWith("tapped", Do("tap SidePanel/BtnOption"));
			Do("tap Options(Clone)/BtnClose");

			Do("tap SidePanel/BtnMoreGames");
			Do("wait 1");
			// The same close done with the view's close button.
			Assert.Equal("closed the web view", Do("page close"));
			Assert.DoesNotContain("web view", Do("screen"));
			Assert.StartsWith("tapped", Do("tap SidePanel/BtnOption"));
		}

		[Fact]
		public void WithoutTheServerTheNetworkErrorDialogQuitsOrGoesOnOfflineToTheMainMenu()
		{
			// A folder that does not exist under the root, so the start cannot reach the server;
			// Dispose restores the real one.
			PlayerIO.ServerFolder = Path.Combine(root, "no server");
			string screen = StartUntil("Confirmation(Clone)/BtnNo");
			Assert.Contains("Confirmation(Clone)/title: Network Error", screen);
			Assert.Contains("Confirmation(Clone)/message: Cannot reach the server. Continue offline?", screen);
			Do("tap Confirmation(Clone)/BtnNo");
			// "No" asks the engine to quit.
			Assert.True(UnityEngine.Engine.QuitRequested);

			StartUntil("Confirmation(Clone)/BtnYes");
			Do("tap Confirmation(Clone)/BtnYes");
			for (int i = 0; i < 100 && !Do("screen").Contains("menu: MainMenu"); i++) Do("wait 0.2");
			// The extra wait gives any news popup time to appear, so its absence below means
			// something.
			Do("wait 3");
			screen = Do("screen");
			Assert.Contains("menu: MainMenu", screen);
			Assert.DoesNotContain("News(Clone)", screen);
			// Offline the hub has no news to list.
			Do("tap BtnNews");
			Assert.DoesNotContain("NewsItem(Clone)", Do("screen"));
		}

		[Fact]
		public void ANewerAppVersionOnTheServerAsksForTheUpdateAndGoesOnOffline()
		{
			// Called only to get an editable copy of the server folder before overwriting
			// remotedata.json.
			ServerWithNews(NewsObject(8, "Extra", "wheel_event"));
			// A version one above the build's code triggers the update prompt; "Yes" keeps going
			// without a connection.
			File.WriteAllText(Path.Combine(PlayerIO.ServerFolder, "remotedata.json"), "{\"objects\":{\"server_state\":{\"apk_version\":" + (BundleVersion.androidVersionCode + 1) + "}}}");
			string screen = StartUntil("Confirmation(Clone)/BtnYes");
			Assert.Contains("Confirmation(Clone)/title: New Version", screen);
			Assert.Contains("Confirmation(Clone)/message: A new version is available. Continue with this one?", screen);
			Do("tap Confirmation(Clone)/BtnYes");
			for (int i = 0; i < 100 && !Do("screen").Contains("menu: MainMenu"); i++) Do("wait 0.2");
			Assert.False(ApplicationController.Instance.GetBackendService().IsConnected);
			Do("tap BtnNews");
			Assert.DoesNotContain("NewsItem(Clone)", Do("screen"));
		}

		[Fact]
		public void TheGameSyncsAgainOnResumeAndEveryFiveMinutes()
		{
			ServerWithNews(NewsObject(8, "Resumed", "wheel_event"));
			HostRun.Start(root);
			Do("tap BtnNews");
			// The seven base news items plus the one added makes eight.
			Assert.Equal(8, Regex.Matches(Do("screen"), @"NewsItem\(Clone\)/BtnView").Count);
			Do("tap NewsHub(Clone)/BtnClose");

			ServerWithNews(NewsObject(9, "Later", "wheel_event"));
			// Resuming syncs the news again, and the wait lets the sync finish.
			Do("pause");
			Do("resume");
			Do("wait 5");
			Do("tap BtnNews");
			Assert.Equal(9, Regex.Matches(Do("screen"), @"NewsItem\(Clone\)/BtnView").Count);
			Do("tap NewsHub(Clone)/BtnClose");

			ServerWithNews(NewsObject(10, "Five minutes on", "wheel_event"));
			// More than the five-minute (300 s) sync interval passes with no pause or resume.
			Do("wait 305");
			Do("tap BtnNews");
			Assert.Equal(10, Regex.Matches(Do("screen"), @"NewsItem\(Clone\)/BtnView").Count);
		}

		[Fact]
		public void EventProgressAddsUpOnTheServerAndReportsEveryTierItCrossesOnce()
		{
			HostRun.Start(root);
			IBackendService backend = ApplicationController.Instance.GetBackendService();
			int[] reached = null;
			int oldProgress = -1, newProgress = -1;
			// The callback records the old progress, the new progress and the indices of the tiers
			// crossed.
			Action<int, int, int[]> done = (o, n, r) => { oldProgress = o; newProgress = n; reached = r; };

			backend.SaveEventProgress(1, 4, done);
			Do("wait 1");
			// Progress goes from 0 to 4, below the first goal, so no tier is reported.
			Assert.Equal(new[] { 0, 4 }, new[] { oldProgress, newProgress });
			Assert.Empty(reached);
			backend.SaveEventProgress(1, 40, done);
			Do("wait 1");
			// Saves add to the stored progress rather than replacing it: 4 + 40 gives 44.
			Assert.Equal(new[] { 4, 44 }, new[] { oldProgress, newProgress });
			// The goals seen in the other tests (5, 20 and 40) all lie in (4, 44], so tiers 0, 1
			// and 2 are each reported once.
			Assert.Equal(new[] { 0, 1, 2 }, reached);
			Assert.Equal(44, backend.GetEventProgress(1));
			// Past the last tier, the card's label reads "Complete".
			Assert.Equal("Complete", UIController.Instance.ShowQuestCard(backend.GetEventQuests()[0]).GetComponent<QuestCard>().progressLabel.text);
		}
	}
}
