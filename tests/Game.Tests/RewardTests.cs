/*
 * Plays the reward hub and the shop on a fresh host under its own temporary root. Each test starts
 * the game with HostRun.Start and drives it with typed commands. It checks the screen text, the
 * saved daily reward file and the `analytics` output. LastClaim rewrites the saved daily bonus
 * record between restarts to move the last claim back by whole days. The next Start then sees that
 * record. Until and DailyBonus poll the screen, because the server day arrives in real time rather
 * than game time.
 */
using System;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The reward hub (daily bonus, daily free chest) and the shop's packs, bundles, free gem and paying short, played from the host's start with the typed commands.
	public class RewardTests : IDisposable
	{
		/// <summary>
		/// One instance per test means one folder per test, and Dispose ends the run on that same
		/// root.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "reward-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		static string Do(string line) { return HostRun.Do(line); }

		// The player's daily bonus record on the server stand-in, as if its last claim (of lastReward) was that many server days ago.
		void LastClaim(int daysAgo, int lastReward)
		{
			// Every record under "objects" is changed alike. The claim time becomes today's UTC
			// midnight minus daysAgo, written in the round-trip "o" format.
			string path = Path.Combine(root, "persistent", "BigDB", "dailyrewards.json");
			JsonNode table = JsonNode.Parse(File.ReadAllText(path));
			foreach (var record in table["objects"].AsObject())
			{
				record.Value["lastGivenTime"] = DateTime.UtcNow.Date.AddDays(-daysAgo).ToString("o");
				record.Value["lastGivenReward"] = lastReward;
			}
			File.WriteAllText(path, table.ToJsonString());
		}

		// The screen once it shows text (the server time comes from the NTP stand-in on a socket, in real time: the loop gives it some), or the last one.
		static string Until(string text)
		{
			string screen = "";
			// At most 200 tries, each sleeping 10 ms of real time and advancing 0.1 game seconds.
			// The last screen is returned even when the text never appears, so the caller's assert
			// shows what was there.
			for (int i = 0; i < 200 && !(screen = Do("screen")).Contains(text); i++)
			{
				System.Threading.Thread.Sleep(10);
				Do("wait 0.1");
			}
			return screen;
		}

		// The daily bonus panel from the main menu, once the server's answer has set its days.
		static string DailyBonus(string day)
		{
			Do("tap MainMenu/BtnReward");
			Do("tap TabDailyBonus");
			return Until(day);
		}

		[Fact]
		public void TheRewardHubOpensFromTheTempleWithATabForEachPanelAndItsMarker()
		{
			HostRun.Start(root);
			Do("tap SidePanel/BtnTemple");
			Do("wait 1");
			Do("tap MenuHub/BtnReward");
			string screen = Do("screen");
			Assert.Contains("RewardHub(Clone)/TabDailyBonus/Marker: !", screen);
			Assert.Contains("RewardHub(Clone)/TabFreeChest/Marker: !", screen);

			// Tabs swap the panel under MenuRoot: the daily bonus panel replaces the free chest
			// panel, which is then gone from the screen.
			Do("tap TabFreeChest");
			screen = Do("screen");
			Assert.Contains("button UI Root/RewardHub(Clone)/MenuRoot/DailyFreeChest(Clone)/BtnClaim", screen);
			Do("tap TabDailyBonus");
			Do("wait 1");
			screen = Do("screen");
			Assert.Contains("RewardHub(Clone)/MenuRoot/DailyBonus(Clone)/Day1/Amount: 100", screen);
			Assert.DoesNotContain("DailyFreeChest(Clone)", screen);
			Assert.Contains("TabDailyBonus (on)", screen);
		}

		[Fact]
		public void TheDailyBonusGivesEachServerDaysRewardOnceAndStartsOverAfterAGapOrTheSeventhDay()
		{
			// The trailing newline makes each string match only a day button with no state suffix
			// such as (disabled), that is, a day that can be claimed.
			const string day1 = "button UI Root/RewardHub(Clone)/MenuRoot/DailyBonus(Clone)/Day1\n", day2 = "DailyBonus(Clone)/Day2\n";
			HostRun.Start(root);
			// For a new player Day2 is disabled and the tap on it does nothing; Day1 claims 100
			// coins and clears the tab marker.
			Assert.Contains("DailyBonus(Clone)/Day2 (disabled)", DailyBonus(day1));
			Do("tap Day2");
			Do("tap Day1");
			string screen = Until("Day1/Check: claimed");
			Assert.Contains("DailyBonus(Clone)/Day1 (disabled)", screen);
			Assert.Contains("TopPanel/Coin/Label: 100", screen);
			Assert.DoesNotContain("TabDailyBonus/Marker", screen);

			// Restarting on the same server day keeps both days disabled.
			HostRun.Start(root);
			screen = DailyBonus("Day1/Check: claimed");
			Assert.Contains("DailyBonus(Clone)/Day1 (disabled)", screen);
			Assert.Contains("DailyBonus(Clone)/Day2 (disabled)", screen);

			// A claim of day 1 yesterday makes Day2 claimable. Its coins bring the balance from
			// 100 to 300, and the saved record then holds reward 2; spaces are stripped so the
			// JSON spacing does not matter.
			LastClaim(1, 1);
			HostRun.Start(root);
			DailyBonus(day2);
			Do("tap Day2");
			Assert.Contains("TopPanel/Coin/Label: 300", Until("Day2/Check: claimed"));
			Assert.Contains("\"lastGivenReward\":2", File.ReadAllText(Path.Combine(root, "persistent", "BigDB", "dailyrewards.json")).Replace(" ", ""));

			// A two-day gap starts over at Day1, with no day marked as claimed.
			LastClaim(2, 2);
			HostRun.Start(root);
			Assert.DoesNotContain("Day1/Check", DailyBonus(day1));

			// After day 7 was claimed yesterday, Day1 is claimable again. When day 7 was claimed
			// today, Day1 is not, and Day7 shows as claimed.
			LastClaim(1, 7);
			HostRun.Start(root);
			Assert.Contains(day1, DailyBonus(day1));

			LastClaim(0, 7);
			HostRun.Start(root);
			Assert.DoesNotContain(day1, DailyBonus("Day7/Check: claimed"));
		}

		// The shop from the top bar's gem button.
		static string Shop()
		{
			Do("tap TopPanel/Gem");
			Do("wait 1");
			return Do("screen");
		}

		[Fact]
		public void AGemPackIsUnpaidUntilATestPaysThenItsGemsAndPurchaseAnalyticsFollow()
		{
			HostRun.Start(root);
			// The first tap goes to a purchase that is not paid: gems stay 0 and no purchase event
			// is logged.
			Assert.Contains("GemGrid/item00001/Description: 110 gems", Shop());
			Do("tap item00001/BuyBtn");
			Do("wait 1");
			Assert.Contains("TopPanel/Gem/Label: 0", Do("screen"));
			Assert.DoesNotContain("iap_pid=gems_1", Do("analytics"));

			// Only the next market purchase is paid. It then adds the pack's 110 gems and the
			// iap_pid event.
			Soomla.Store.SoomlaStore.PayNextMarketPurchase();
			Do("tap item00001/BuyBtn");
			Do("wait 1");
			Assert.Contains("TopPanel/Gem/Label: 110", Do("screen"));
			Assert.Contains("iap_pid=gems_1", Do("analytics"));
		}

		[Fact]
		public void AVideoPlayedToItsEndGivesOneGemAndOneClosedEarlyGivesNothing()
		{
			HostRun.Start(root);
			Shop();
			// The flag is static and shared, so the finally block restores completed videos for
			// the tap below and for later tests.
			AdNetwork.Complete = false;
			try
			{
				Do("tap BtnFreeGem");
				string screen = Do("screen");
				Assert.Contains("Message(Clone)/message: The video was closed before the end. No reward this time.", screen);
				Assert.Contains("TopPanel/Gem/Label: 0", screen);
			}
			finally { AdNetwork.Complete = true; }
			Do("tap Message(Clone)/BtnOk");
			Do("wait 1");

			Do("tap BtnFreeGem");
			string after = Do("screen");
			Assert.Contains("Message(Clone)/message: Received 1 Gem", after);
			Assert.Contains("TopPanel/Gem/Label: 1", after);
			Assert.Contains("video_ads_source=ads_source_gem", Do("analytics"));
		}

		[Fact]
		public void TheBundleTabListsThePromotedBundlesAndTheStarterPackOnceTheFirstRunIsDoneAndBuyingIsUnpaid()
		{
			// Before the first run ends, the bundle tab lists item00007 with a timer in days but
			// not the starter pack (item00006). Buying it without payment leaves gems at 0.
			HostRun.Start(root, true);
			Do("tap TopPanel/Gem");
			Do("tap TabBundle");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Contains("BundleGrid/item00007/BuyBtn/Price: $4.99", screen);
			Assert.Matches("BundleGrid/item00007/Timer/Label: \\d+ days", screen);
			Assert.DoesNotContain("item00006", screen);
			Do("tap BundleGrid/item00007/BuyBtn");
			Do("wait 1");
			Assert.Contains("TopPanel/Gem/Label: 0", Do("screen"));
			Do("tap Shop(Clone)/BtnClose");

			// The first-run tutorial's end (its module's, as its last step ends it) starts the starter pack's three days.
			Host.Boot.Module("FirstRun").OnEnd();
			Do("wait 1");
			Do("tap TopPanel/Gem");
			Do("tap TabBundle");
			Do("wait 1");
			screen = Do("screen");
			// After the first run ends, the starter pack appears with a full 3-day timer.
			Assert.Contains("BundleGrid/item00006/Timer/Label: 3 days", screen);
			Assert.Contains("BundleGrid/item00006/BuyBtn/Price: $2.99", screen);
		}

		[Fact]
		public void TheDailyFreeChestOpensIntoARelicOncePerServerDayAndWaitsWhileTheRelicInventoryIsFull()
		{
			// Claiming opens a normal chest into one relic, replaces the claim button with an hh
			// mm ss timer, and clears the tab marker.
			HostRun.Start(root);
			Do("tap MainMenu/BtnReward");
			Do("tap TabFreeChest");
			Do("tap BtnClaim");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Matches("OpenChestNormal\\(Clone\\)/Name: \\w", screen);
			Assert.Matches("DailyFreeChest\\(Clone\\)/Timer: \\d\\dh \\d\\dm \\d\\ds", screen);
			Assert.DoesNotContain("BtnClaim", screen);
			Assert.DoesNotContain("TabFreeChest/Marker", screen);
			Assert.Equal(1, PlayerDataManager.Instance.GetRelicSlotCount());
			Do("tap OpenChestNormal(Clone)/BtnClose");

			// A server day later, with the inventory full: the chest stays to be claimed.
			SecurePrefs.SetInt(RewardManager.REWARD_FREE_CHEST, SecurePrefs.GetInt(RewardManager.REWARD_FREE_CHEST, 0) - 86400);
			while (!RelicManager.isInventoryFull) RelicManager.GetRelic(30).Add(1);
			// Switching tabs shows the free chest panel again after the stored time has changed,
			// so BtnClaim reappears.
			Do("tap TabDailyBonus");
			Do("tap TabFreeChest");
			Do("tap BtnClaim");
			screen = Do("screen");
			// With a full inventory the claim only shows a message. The claim button stays, and no
			// relic is added.
			Assert.Contains("Message(Clone)/message: Your relic inventory is full. Fuse or discard relics first.", screen);
			Assert.Contains("button UI Root/RewardHub(Clone)/MenuRoot/DailyFreeChest(Clone)/BtnClaim", screen);
			Assert.Equal(20, PlayerDataManager.Instance.GetRelicSlotCount());
		}

		[Fact]
		public void ShortOfCoinsTheGemsForTheRestAreAskedAndShortOfGemsTheShopOpensAndThePurchaseIsTriedAgainWhenItCloses()
		{
			// Marking the chest tutorial done makes the normal chest cost its 1,000 coins.
			HostRun.Start(root, false, "tutorial_chest");
			Store.AddCoin(300);
			Do("tap TopPanel/Gem");
			Do("tap TabChest");
			Do("tap Shop(Clone)/BtnNormal");
			string screen = Do("screen");
			// With 300 coins the dialog shows 700 coins missing and 7 gems for them, one gem per
			// 100 coins.
			Assert.Contains("GemConfirmation(Clone)/coin: 700", screen);
			Assert.Contains("GemConfirmation(Clone)/gem: 7", screen);
			Do("tap GemConfirmation(Clone)/BtnNo");
			Do("wait 1");
			Assert.DoesNotContain("Confirmation(Clone)", Do("screen"));
			Assert.Equal(300, Store.coin);

			// Accepting with 0 gems offers the shop. Seven free-gem videos give exactly the 7 gems
			// needed.
			Do("tap Shop(Clone)/BtnNormal");
			Do("tap GemConfirmation(Clone)/BtnYes");
			Do("wait 1");
			Assert.Contains("Confirmation(Clone)/message: You need more gems. Visit the shop?", Do("screen"));
			Do("tap Confirmation(Clone)/BtnYes");
			Do("wait 1");
			Do("repeat 7 tap BtnFreeGem; tap Message(Clone)/BtnOk; wait 0.5");
			Assert.Contains("TopPanel/Gem/Label: 7", Do("screen"));
			// Closing the shop retries the purchase. The chest opens, spending the 300 coins and
			// the 7 gems, which brings both balances to 0.
			Do("tap Shop(Clone)/BtnClose");
			Do("wait 1");
			screen = Do("screen");
			Assert.Matches("OpenChestNormal\\(Clone\\)/Name: \\w", screen);
			Assert.Contains("TopPanel/Coin/Label: 0", screen);
			Assert.Contains("TopPanel/Gem/Label: 0", screen);
		}
	}
}
