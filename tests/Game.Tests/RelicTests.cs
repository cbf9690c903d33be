using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The relics from the host's start with the typed commands: buying chests, the Relic menu, fusing, promoting, equipping, the chest stash and the gallery.
	public class RelicTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "relic-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		// The start with the intro and the first-run tutorial done (and the chest and fuse tutorials when asked), up to the menu hub.
		void Launch(bool tutorialsDone = false)
		{
			HostRun.Start(root, false, tutorialsDone ? new[] { "tutorial_chest", "tutorial_fuse" } : new string[0]);
		}

		static string Do(string line) { return HostRun.Do(line); }

		static void ToHub()
		{
			Do("tap SidePanel/BtnTemple");
			Do("wait 2");
			Assert.Contains("menu: MenuHub", Do("screen"));
		}

		static int Relics { get { return PlayerDataManager.Instance.GetRelicSlotCount(); } }

		[Fact]
		public void ChestsBoughtInTheShopOpenIntoRelicsForTheirPriceUntilTheInventoryIsFull()
		{
			Launch();
			ToHub();
			Do("tap MenuHub/BtnShop");
			Do("tap Shop(Clone)/TabChest");
			Do("tap Shop(Clone)/BtnNormal");
			string screen = Do("screen");
			Assert.Contains("OpenChestNormal(Clone)/Name: Helm of Ares", screen);
			Assert.Contains("OpenChestNormal(Clone)/Stars/1: *", screen);
			Assert.DoesNotContain("OpenChestNormal(Clone)/Stars/2", screen);
			Assert.Equal(0, Store.coin);
			Do("tap OpenChestNormal(Clone)/BtnClose");

			Do("tap Shop(Clone)/BtnPandora");
			Assert.Contains("Confirmation(Clone)/title: Not Enough Gems", Do("screen"));
			Do("tap BtnNo");
			Assert.Equal(1, Relics);

			Store.AddGem(100);
			Do("tap Shop(Clone)/BtnPandora");
			screen = Do("screen");
			Assert.Contains("OpenChestPandora(Clone)/Name: ", screen);
			Assert.Contains("OpenChestPandora(Clone)/Stars/2: *", screen);
			Assert.Equal(100 - RelicManager.GetPromoPrice(1), Store.gem);
			Assert.Equal(2, Relics);
			Do("tap OpenChestPandora(Clone)/BtnClose");

			while (Relics < 20) RelicManager.GetRelic(0).Add(1);
			Do("tap Shop(Clone)/BtnPandora");
			Assert.Contains("Message(Clone)/title: Inventory Full", Do("screen"));
			Assert.Equal(100 - RelicManager.GetPromoPrice(1), Store.gem);
		}
	}
}
