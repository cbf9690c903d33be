/*
 * Drives PlayerIOBackendService against the in-process PlayerIO, the local SNTP server and a data
 * file built for the test, with one fresh temporary root per test. The constructor points the
 * engine's data paths into that root, builds the base data database into its streaming folder and
 * aims NTP_SERVER at SntpServer. Dispose puts back the shared server folder and the reward
 * handler, then removes the root. Each test makes a backend with Backend() and steps frames until
 * the awaited callback has run, because PlayerIO answers arrive on a later frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Fentaza.Framework;
using Host;
using PlayerIOClient;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BackendTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own folder under the
		/// temp path.
		/// </summary>
		private readonly string root = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// This is the default server folder, read before any test changes the static. Dispose puts
		/// it back, and the daily-rewards order test copies remotedata.json from it.
		/// </summary>
		private readonly string serverFolder = PlayerIO.ServerFolder;

		public BackendTests()
		{
			// Engine.Reset also empties PlayerIO's queue of undelivered answers, because Later
			// listens to OnReset.
			Engine.Reset();
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			// The SQL script becomes base_data.db in the streaming folder, which GameFS.GetUrl
			// serves, so GetFile has a file to fetch.
			DataFile.Build(Path.Combine(AppContext.BaseDirectory, "assets", "StreamingAssets", "base_data.sql"), Path.Combine(root, "streaming", "base_data.db"));
			// Start binds only once per process, so later tests reuse the server that is already
			// running.
			SntpServer.Start();
			Environment.SetEnvironmentVariable("NTP_SERVER", SntpServer.Address);
			StageManager.RefreshAllCache();
		}

		public void Dispose()
		{
			PlayerIO.ServerFolder = serverFolder;
			Soomla.CoreEvents.OnRewardGiven = null;
			Engine.Reset();
			// SQLite is closed before the root is deleted, so no connection is left on the files
			// being removed.
			SQLite.Close();
			Directory.Delete(root, true);
		}

		// The backend object as the game's first scene holds it: the service, waiting on the starter-pack tutorial.
		static PlayerIOBackendService Backend()
		{
			// The object stays inactive while its components are added and filled in, so gameId
			// and moduleToWait are already set when activation starts them.
			GameObject go = new GameObject("Backend");
			go.SetActive(false);
			TutorialModule tutorial = go.AddComponent<TutorialModule>();
			tutorial.saveKey = "tutorial_starter";
			PlayerIOBackendService backend = go.AddComponent<PlayerIOBackendService>();
			backend.gameId = "game";
			backend.moduleToWait = tutorial;
			go.SetActive(true);
			return backend;
		}

		// Frames until the condition holds; the NTP answer comes from a socket thread, so frames leave it time.
		static void StepUntil(Func<bool> done)
		{
			// This waits at most 300 frames with a 1 ms sleep each, and the final assert fails the
			// test if the condition never came true.
			for (int i = 0; i < 300 && !done(); i++)
			{
				Engine.Step();
				Thread.Sleep(1);
			}
			Assert.True(done());
		}

		// The confirmation dialog that UIController shows (title, message, yes and no).
		static void Dialogs()
		{
			UIController ui = new GameObject("UI").AddComponent<UIController>();
			ui.enabled = false;
			// UIController instantiates this prefab, and Shown finds the copy by its
			// ConfirmationDialog.
			GameObject prefab = Prefab.Create("ConfirmationDialog");
			ConfirmationDialog dialog = prefab.AddComponent<ConfirmationDialog>();
			dialog.title = Prefab.Child(prefab, "Title").AddComponent<UILabel>();
			dialog.message = Prefab.Child(prefab, "Message").AddComponent<UILabel>();
			ui.confirmationDialog = prefab;
		}

		static ConfirmationDialog Shown()
		{
			// Single throws unless exactly one dialog exists, so a missing or doubled dialog fails
			// the test.
			return UnityEngine.Object.FindObjectsOfType<ConfirmationDialog>().Single();
		}

		[Fact]
		public void ConnectThenTheDataFileThenSyncAllBringTheServersData()
		{
			PlayerIOBackendService backend = Backend();
			bool connected = false;
			backend.onConnected += () => connected = true;

			backend.Connect();
			// Connect returns before the answer, because PlayerIO posts it to a later frame.
			Assert.False(connected);
			StepUntil(() => connected);
			Assert.True(backend.IsConnected);

			bool? received = null;
			backend.GetFile("base_data.db", null, ok => received = ok);
			StepUntil(() => received != null);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "base_data.db")));
			// The player data is loaded after the file has arrived and before SyncAll runs.
			PlayerDataManager.Instance.Load();

			bool synced = false;
			backend.SyncAll(() => synced = true);
			StepUntil(() => synced);

			// These counts come from the default server folder's tables: seven news items, one
			// event quest with goals 5, 20 and 40, ten wheel entries and seven daily rewards.
			Assert.Equal(Enumerable.Range(1, 7), backend.GetNews().Select(n => n.id).OrderBy(id => id));
			Assert.All(backend.GetNews(), n => Assert.True(n.isValid));
			EventQuest quest = Assert.Single(backend.GetEventQuests());
			Assert.Equal(new[] { 5, 20, 40 }, quest.goals.Select(g => (int)g));
			Assert.Contains(backend.GetPromotions(), p => p.type == Promotion.PromoType.SpecialWheel && p.isValid);
			Assert.Equal(Enumerable.Range(0, 10), backend.GetWheelData().Select(w => Convert.ToInt32(w["id"])));
			Assert.Equal(new[] { 3, 4 }, backend.GetChestTable(0).Select(r => Convert.ToInt32(r["relic_id"])));
			Assert.Equal(7, backend.GetDailyRewards().Count);
			Assert.Equal("chest_normal", backend.GetDailyRewards()[6].id);
			// Stage 100 of world 999 reaches StageManager through the sync as an event stage whose
			// own stage data is a normal stage.
			Stage stage = StageManager.GetStage(100);
			Assert.Equal(999, stage.worldId);
			Assert.Equal(StageType.Event, stage.type);
			Assert.Equal(StageData.StageType.Normal, stage.GetStageData().stageType);
		}

		[Fact]
		public void FromTheHostsStartTheStageNewsLeadsToTheEventStage()
		{
			// Reflection clears the SDK's static init event, dropping handlers subscribed by
			// earlier launches in this process.
			typeof(FentazaSDK).GetField("onInitCompleteEvent", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			// The intro and two tutorials are marked as seen, so the start goes on to the hub and
			// its news.
			SecurePrefs.SetInt("intro_viewed", 1);
			SecurePrefs.SetInt("tutorial_firstrun", 1);
			SecurePrefs.SetInt("tutorial_navigation", 1);
			Boot.Launch(Application.persistentDataPath, Application.streamingAssetsPath);
			// This waits up to 200 steps of 0.2 s for the news dialog's details button to appear.
			for (int i = 0; i < 200 && !Commands.Execute("screen").Contains("News(Clone)/BtnDetails"); i++) Commands.Execute("wait 0.2");

			Commands.Execute("tap News(Clone)/BtnDetails");
			Assert.Contains("NewsDetail(Clone)/title: Trial of Olympus", Commands.Execute("screen"));
			Commands.Execute("tap NewsDetail(Clone)/BtnAction");

			Assert.Contains("LevelSelect(Clone)/stageName: Trial of Olympus", Commands.Execute("screen"));
			Assert.Equal(new[] { 100 }, StageManager.GetStages(999).Keys);
		}

		[Fact]
		public void AServerVersionAboveTheGamesAsksForTheUpdateAndStopsTheChain()
		{
			PlayerIO.ServerFolder = Path.Combine(root, "server");
			Directory.CreateDirectory(PlayerIO.ServerFolder);
			// The server state names an apk_version one above the game's version code: 42 against
			// 41, for example.
			File.WriteAllText(Path.Combine(PlayerIO.ServerFolder, "remotedata.json"),
				"{\"objects\":{\"server_state\":{\"apk_version\":" + (BundleVersion.androidVersionCode + 1) + "}}}");
			Dialogs();
			PlayerIOBackendService backend = Backend();
			bool connected = false;
			backend.onConnected += () => connected = true;

			backend.Connect();
			// One second of frames lets the posted answers be delivered.
			Engine.Run(1f);

			Assert.False(connected);
			ConfirmationDialog dialog = Shown();
			Assert.Equal(Localization.Get("dialog.title.VersionObsolete"), dialog.title.text);
			dialog.Yes();
			// Yes still raises onConnected, but the backend stays unconnected.
			Assert.True(connected);
			Assert.False(backend.IsConnected);
		}

		[Fact]
		public void WithoutTheServerTheGameOffersToGoOnOffline()
		{
			PlayerIO.ServerFolder = Path.Combine(root, "no server");
			Dialogs();
			PlayerIOBackendService backend = Backend();
			bool connected = false;
			backend.onConnected += () => connected = true;

			backend.Connect();
			Engine.Run(1f);
			ConfirmationDialog dialog = Shown();
			Assert.Equal(Localization.Get("dialog.message.ContinueOffline"), dialog.message.text);
			dialog.Yes();
			Assert.True(connected);

			bool synced = false;
			backend.SyncAll(() => synced = true);
			StepUntil(() => synced);
			// Offline, the sync completes but leaves the news null.
			Assert.Null(backend.GetNews());
		}

		[Fact]
		public void WhenTheNtpServerNeverAnswersTheDailyRewardsOfferNothing()
		{
			using (UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), NTPClient.PORT)))
			{
				PlayerIOBackendService backend = Backend();
				bool connected = false;
				backend.onConnected += () => connected = true;
				backend.Connect();
				StepUntil(() => connected);
				NTPClient client = new NTPClient("127.0.0.2");
				// Reflection sets the client's private address list and the backend's _ntpClient,
				// so only the silent address is asked.
				typeof(NTPClient).GetField("addressList", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(client, new[] { IPAddress.Parse("127.0.0.2") });
				typeof(PlayerIOBackendService).GetField("_ntpClient", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(backend, client);

				int day = -1;
				bool claimed = false;
				backend.CheckDailyRewards((d, c) => { day = d; claimed = c; });
				// Up to 250 frames of 20 ms, about five seconds, give the NTP request time to go
				// unanswered.
				for (int i = 0; i < 250 && day < 0; i++)
				{
					Engine.Step();
					Thread.Sleep(20);
				}
				// Day 0 with claimed set to true means no reward is on offer.
				Assert.Equal(0, day);
				Assert.True(claimed);
			}
		}

		[Fact]
		public void TheDailyRewardsAreTheFirstSevenDaysInDayOrder()
		{
			PlayerIO.ServerFolder = Path.Combine(root, "server");
			Directory.CreateDirectory(PlayerIO.ServerFolder);
			File.Copy(Path.Combine(serverFolder, "remotedata.json"), Path.Combine(PlayerIO.ServerFolder, "remotedata.json"));
			// The eight days are out of order, and each is worth day × 100 coins, so day 3 gives
			// 300.
			string days = string.Join(",", new[] { 8, 3, 1, 7, 2, 5, 4, 6 }.Select(d => "\"d" + d + "\":{\"day\":" + d + ",\"id\":\"currency_coin\",\"amount\":" + d * 100 + "}"));
			File.WriteAllText(Path.Combine(PlayerIO.ServerFolder, "dailyrewardcontent.json"), "{\"indexes\":{\"all\":\"day\"},\"objects\":{" + days + "}}");
			PlayerIOBackendService backend = Backend();
			bool connected = false;
			backend.onConnected += () => connected = true;
			backend.Connect();
			StepUntil(() => connected);

			backend.SyncRewards();
			StepUntil(() => backend.GetDailyRewards() != null);

			// Sorted by day and cut after seven, the list leaves out day 8 and its 800.
			Assert.Equal(new[] { 100, 200, 300, 400, 500, 600, 700 }, backend.GetDailyRewards().Select(r => r.amount));
		}

		[Fact]
		public void TheDailyRewardClaimedTodayStaysClaimedAtTheNextLaunch()
		{
			PlayerIOBackendService backend = Backend();
			bool connected = false;
			backend.onConnected += () => connected = true;
			backend.Connect();
			StepUntil(() => connected);

			int day = -1;
			// Claimed starts as true, so the assert below proves the callback set it to false.
			bool claimed = true;
			backend.CheckDailyRewards((d, c) => { day = d; claimed = c; });
			StepUntil(() => day >= 0);
			Assert.Equal(1, day);
			Assert.False(claimed);
			bool confirmed = false;
			backend.ConfirmDailyRewards(() => confirmed = true);
			StepUntil(() => confirmed);

			UnityEngine.Object.Destroy(backend.gameObject);
			// This second backend stands for the next launch and uses the same persistent folder.
			PlayerIOBackendService next = Backend();
			connected = false;
			next.onConnected += () => connected = true;
			next.Connect();
			StepUntil(() => connected);
			day = -1;
			next.CheckDailyRewards((d, c) => { day = d; claimed = c; });
			StepUntil(() => day >= 0);
			Assert.Equal(1, day);
			Assert.True(claimed);
		}
	}
}
