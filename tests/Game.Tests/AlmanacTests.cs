using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The Almanac (its buttons, the Bestiary, the Records) and the fortune wheel, from the host's start with the typed commands.
	public class AlmanacTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "almanac-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		// The start with the intro and the first-run tutorial seen (and the given tutorials too), up to the menu hub.
		void Launch(params string[] tutorialsDone)
		{
			HostRun.Start(root, false, tutorialsDone);
			Do("tap SidePanel/BtnTemple");
			Do("wait 2");
		}

		static string Do(string line) { return HostRun.Do(line); }

		static string Menu() { string screen = Do("screen"); return screen.Substring(screen.IndexOf("menu: ")); }

		// The run's end as the win dialog saves it: 20 kills of the plain zombie (its almanac mission's goal) and one charger.
		static void SaveRun()
		{
			RecordData run = new RecordData { charId = 0, playTime = 75, totalGamesPlayed = 1, score = 460, totalZombiesKilled = 21, totalJump = 3 };
			run.AddKill(0, 20);
			run.AddKill(1, 1);
			PlayerDataManager.Instance.SaveRecord(run);
			MissionManager.Instance.Publish("KillSkin0", 20);
		}

		[Fact]
		public void TheAlmanacsButtonsOpenItsPartsAndBackReturnsToTheHub()
		{
			Launch();
			Assert.Contains("tapped UI Root/Detail(Clone)/MenuHub/BtnAlmanac", Do("tap MenuHub/BtnAlmanac"));
			Do("wait 1");
			string screen = Menu();
			Assert.StartsWith("menu: Almanac", screen);
			Assert.Contains("TopPanel/Title: Almanac", screen);
			Assert.DoesNotContain("Marker", screen);
			Do("tap Almanac/BtnRecord");
			Do("wait 1");
			Assert.StartsWith("menu: Record", Menu());
			Do("tap Record/BtnAlmanac");
			Do("wait 1");
			Do("tap Almanac/BtnBestiary");
			Do("wait 2");
			Assert.StartsWith("menu: Bestiary", Menu());
			Do("tap Bestiary/BtnBack");
			Do("wait 1");
			Assert.StartsWith("menu: Almanac", Menu());
			Do("key escape");
			Do("wait 1");
			Assert.StartsWith("menu: MenuHub", Menu());
			Do("tap MenuHub/BtnAlmanac");
			Do("wait 1");
			Do("tap Almanac/BtnBack");
			Do("wait 1");
			Assert.StartsWith("menu: MenuHub", Menu());

			// New relics (from the Cheat menu) mark the Almanac until each is seen in the gallery.
			Do("tap MenuHub/BtnCheat");
			Do("wait 1");
			Do("tap BtnGiveRelic1");
			Do("key escape");
			Do("wait 2");
			Assert.Contains("MenuHub/BtnAlmanac/Marker: !", Do("screen"));
			Do("tap MenuHub/BtnAlmanac");
			Do("wait 1");
			Assert.Contains("Almanac/NewRelicMarker: !", Do("screen"));
			Do("tap Almanac/BtnRelicGallery");
			Do("wait 2");
			Assert.StartsWith("menu: RelicGallery", Menu());
			foreach (string relic in new[] { "00001", "00002", "00003", "00004", "00030" }) Do("tap RelicGallery/Grid/" + relic);
			Do("tap RelicGallery/BtnBack");
			Do("wait 1");
			screen = Menu();
			Assert.StartsWith("menu: Almanac", screen);
			Assert.DoesNotContain("Marker", screen);
			Do("tap Almanac/BtnBack");
			Do("wait 1");
			Assert.DoesNotContain("BtnAlmanac/Marker", Do("screen"));
		}

		[Fact]
		public void AnEarnedBestiaryRewardIsClaimedOnceAndItsMarkersClear()
		{
			Launch();
			SaveRun();
			Do("wait 1");
			Do("tap MenuHub/BtnBack");
			Do("wait 3");
			Do("tap SidePanel/BtnTemple");
			Do("wait 2");
			Assert.Contains("MenuHub/BtnAlmanac/Marker: !", Do("screen"));
			Do("tap MenuHub/BtnAlmanac");
			Do("wait 1");
			Assert.Contains("Almanac/BestiaryMarker: !", Do("screen"));
			Do("tap Almanac/BtnBestiary");
			Do("wait 2");
			string screen = Do("screen");
			Assert.Contains("Bestiary/Grid/00000/Marker: !", screen);
			Assert.Contains("Bestiary/Grid/00001/Mystery: ?", screen);
			Assert.Contains("button UI Root/Detail(Clone)/Bestiary/Grid/00001 (disabled)", screen);
			Assert.Contains("Bestiary/Display/Name: Zombie", screen);
			Assert.Contains("Bestiary/Display/Info/BtnClaim/Amount: 5", screen);
			// A locked entry can't be selected.
			Do("tap Grid/00001");
			Do("wait 1");
			Assert.Contains("Bestiary/Display/Name: Zombie", Do("screen"));
			int gems = Store.gem;
			Do("tap BtnClaim");
			Do("wait 2");
			screen = Do("screen");
			Assert.Equal(gems + 5, Store.gem);
			Assert.DoesNotContain("BtnClaim", screen);
			Assert.DoesNotContain("Marker", screen);
			Do("tap Grid/00002");
			Do("wait 1");
			screen = Do("screen");
			Assert.Contains("Bestiary/Display/Name: Charger", screen);
			Assert.Contains("Bestiary/Display/Info/KillBar/Count: 0/20", screen);
			Do("tap BtnDesc");
			Do("wait 1");
			Assert.Contains("Bestiary/Detail/Desc: Runs at you head first.", Do("screen"));
			Do("tap Bestiary/BtnBack");
			Do("wait 1");
			Assert.DoesNotContain("Marker", Do("screen"));
		}

		[Fact]
		public void TheRecordsShowTheSavedTotalsAndTheKillCountsAreReadBackAfterARestart()
		{
			Launch();
			SaveRun();
			Do("wait 1");
			Launch();
			Assert.Equal(20, PlayerDataManager.Instance.totalRecord.killCount[0]);
			Do("tap MenuHub/BtnAlmanac");
			Do("wait 1");
			Do("tap Almanac/BtnRecord");
			Do("wait 1");
			// Opened twice: the rows are written again in place.
			Do("tap Record/BtnAlmanac");
			Do("wait 1");
			Do("tap Almanac/BtnRecord");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Contains("TopPanel/Title: Statistics", screen);
			Assert.Contains("Record/Grid/000/Value: 00:01:15", screen);
			Assert.Contains("Record/Grid/002/Value: Leon", screen);
			Assert.Contains("Record/Grid/003/Value: 460", screen);
			Assert.Contains("Record/Grid/009/Label: Zombies killed", screen);
			Assert.Contains("Record/Grid/009/Value: 21", screen);
			Assert.Contains("Record/Grid/018/Value: 3", screen);
			Assert.Contains("Record/Grid/024/Label: Distance (m)", screen);
			Assert.DoesNotContain("Record/Grid/025", screen);
			// The Bestiary unlocks the zombies killed, by the kill counts read back.
			Do("tap Record/BtnAlmanac");
			Do("wait 1");
			Do("tap Almanac/BtnBestiary");
			Do("wait 2");
			screen = Do("screen");
			Assert.DoesNotContain("Grid/00002/Mystery", screen);
			Assert.Contains("Grid/00003/Mystery: ?", screen);
		}

		static bool Rolling() { return UnityEngine.Object.FindObjectOfType<FortuneWheelDialog>().isRolling; }

		[Fact]
		public void TheWheelIsFlungForTheFreeSpinThenForAPaidOne()
		{
			Launch();
			Assert.Contains("MenuHub/BtnFortuneWheel/Marker: !", Do("screen"));
			Do("tap MenuHub/BtnFortuneWheel");
			Do("wait 1");
			Assert.StartsWith("usage: drag", Do("drag Wheel 100 0"));
			// Flung too slowly, the wheel doesn't spin.
			Assert.Contains("dragged UI Root/Detail(Clone)/FortuneWheel/Wheel", Do("drag Wheel 100 0 0 -100 60"));
			Assert.False(Rolling());
			Do("drag Wheel 100 0 0 -100");
			Assert.True(Rolling());
			Do("wait 7");
			string screen = Do("screen");
			// The very first free spin lands on all three tokens, the wheel slowed down to stop at that segment's lower edge.
			Assert.Contains("Message(Clone)/title: All three Tokens", screen);
			Assert.Equal(360f - 138f, UnityEngine.Object.FindObjectOfType<FortuneWheelDialog>().wheel.localRotation.eulerAngles.z, 2);
			Assert.Contains("TopPanel/Zeus: 1", screen);
			Assert.Contains("TopPanel/Hades: 1", screen);
			Do("tap Message(Clone)/BtnOk");
			Do("wait 2");
			screen = Do("screen");
			Assert.Matches(@"FreeIn/Time: 23:59:\d\d", screen);
			Assert.Contains("FortuneWheel/Zeus: 1", screen);
			Assert.Contains("FortuneWheel/BtnPaid/Price: 10", screen);

			// No free spin left, and short of gems the paid spin isn't bought.
			Assert.Equal(0, Store.gem);
			Do("drag Wheel 100 0 0 -100");
			Assert.False(Rolling());
			Do("tap BtnPaid");
			Assert.Contains("FortuneWheel/BtnPaid", Do("screen"));
			Store.Give("currency_gem", 10);
			Do("tap BtnPaid");
			Assert.DoesNotContain("FortuneWheel/BtnPaid", Do("screen"));
			// Gems spent elsewhere after the paid spin was bought (on a hero): the fling asks to buy more.
			Do("tap FortuneWheel/BtnBack");
			Do("wait 1");
			Do("tap MenuHub/BtnCharacter");
			Do("wait 1");
			Do("tap 01.Ariadne/Btn");
			Do("tap Character/BtnBuy");
			Do("key escape");
			Do("wait 1");
			Do("tap MenuHub/BtnFortuneWheel");
			Do("wait 1");
			Assert.InRange(Store.gem, 0, 9);
			Do("drag Wheel 100 0 0 -100");
			Assert.False(Rolling());
			Assert.Contains("Confirmation(Clone)/message: You need more gems. Visit the shop?", Do("screen"));
			Do("tap Confirmation(Clone)/BtnNo");
			Store.Give("currency_gem", 10 - Store.gem);
			Do("drag Wheel 100 0 0 -100");
			Assert.True(Rolling());
			Do("wait 7");
			screen = Do("screen");
			Assert.Contains("Message(Clone)/message: Received", screen);
			Match gemsWon = Regex.Match(screen, @"title: (\d+) Gems");
			Assert.Equal(gemsWon.Success ? int.Parse(gemsWon.Groups[1].Value) : 0, Store.gem);
			Do("tap Message(Clone)/BtnOk");
			Do("tap FortuneWheel/BtnBack");
			Do("wait 1");
			Assert.DoesNotContain("BtnFortuneWheel/Marker", Do("screen"));
		}

		[Fact]
		public void TheSpecialWheelTurnsDuringItsPromotionOnceTheTutorialsAreDone()
		{
			Launch("tutorial_chest", "first_roll");
			Do("tap MenuHub/BtnFortuneWheel");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Contains("FortuneWheel/Wheel/Special/Item00/Label: 2", screen);
			Assert.Contains("FortuneWheel/Wheel/Special/Item06/Label: 1,000", screen);
			Do("drag Wheel 100 0 0 -100");
			Do("wait 7");
			// The special wheel's prize is given by its store id and told with its name alone.
			Assert.Matches(@"Message\(Clone\)/title: \nlabel [^\n]*Message\(Clone\)/message: Received \S", Do("screen"));
		}
	}
}
