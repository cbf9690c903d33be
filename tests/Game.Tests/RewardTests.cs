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
		readonly string root = Path.Combine(Path.GetTempPath(), "reward-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		static string Do(string line) { return HostRun.Do(line); }

		// The player's daily bonus record on the server stand-in, as if its last claim (of lastReward) was that many server days ago.
		void LastClaim(int daysAgo, int lastReward)
		{
			string path = Path.Combine(root, "persistent", "BigDB", "dailyrewards.json");
			JsonNode table = JsonNode.Parse(File.ReadAllText(path));
			foreach (var record in table["objects"].AsObject())
			{
				record.Value["lastGivenTime"] = DateTime.UtcNow.Date.AddDays(-daysAgo).ToString("o");
				record.Value["lastGivenReward"] = lastReward;
			}
			File.WriteAllText(path, table.ToJsonString());
		}

		// The screen once it shows text (the server time comes from the NTP stand-in on a socket, in real time), or the last one.
		static string Until(string text)
		{
			string screen = "";
			for (int i = 0; i < 200 && !(screen = Do("screen")).Contains(text); i++) Do("wait 0.1");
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
			const string day1 = "button UI Root/RewardHub(Clone)/MenuRoot/DailyBonus(Clone)/Day1\n", day2 = "DailyBonus(Clone)/Day2\n";
			HostRun.Start(root);
			Assert.Contains("DailyBonus(Clone)/Day2 (disabled)", DailyBonus(day1));
			Do("tap Day2");
			Do("tap Day1");
			string screen = Until("Day1/Check: claimed");
			Assert.Contains("DailyBonus(Clone)/Day1 (disabled)", screen);
			Assert.Contains("TopPanel/Coin/Label: 100", screen);
			Assert.DoesNotContain("TabDailyBonus/Marker", screen);

			HostRun.Start(root);
			screen = DailyBonus("Day1/Check: claimed");
			Assert.Contains("DailyBonus(Clone)/Day1 (disabled)", screen);
			Assert.Contains("DailyBonus(Clone)/Day2 (disabled)", screen);

			LastClaim(1, 1);
			HostRun.Start(root);
			DailyBonus(day2);
			Do("tap Day2");
			Assert.Contains("TopPanel/Coin/Label: 300", Until("Day2/Check: claimed"));
			Assert.Contains("\"lastGivenReward\":2", File.ReadAllText(Path.Combine(root, "persistent", "BigDB", "dailyrewards.json")).Replace(" ", ""));

			LastClaim(2, 2);
			HostRun.Start(root);
			Assert.DoesNotContain("Day1/Check", DailyBonus(day1));

			LastClaim(1, 7);
			HostRun.Start(root);
			Assert.Contains(day1, DailyBonus(day1));
		}
	}
}
