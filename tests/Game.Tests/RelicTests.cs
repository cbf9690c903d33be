/*
 * Plays the relic features end to end on a fresh host whose saved data lives under its own
 * temporary root. Each test first starts the game with Launch, then seeds relics, coins or gems
 * directly through RelicManager, Store and SecurePrefs. Only after that does it drive the menus
 * with typed commands through Do. Results are checked two ways: against the text the `screen`
 * command returns, and against the player data that PlayerDataManager.Instance and Store still
 * hold after the taps. Grid items are addressed by their five-digit position, so 00000 is the
 * first relic added.
 */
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
		/// <summary>
		/// xUnit builds one instance per test, so every test gets its own folder, and Dispose
		/// passes the same path to HostRun.End.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "relic-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		// The start with the intro and the first-run tutorial done (and the chest and fuse tutorials when asked), up to the menu hub.
		void Launch(bool tutorialsDone = false)
		{
			// With tutorialsDone false an empty key list is passed, so the chest and fuse
			// tutorials still run; the first shop test relies on that for its first chest.
			HostRun.Start(root, false, tutorialsDone ? new[] { "tutorial_chest", "tutorial_fuse" } : new string[0]);
		}

		static string Do(string line) { return HostRun.Do(line); }

		/// <summary>
		/// Every test that opens a hub menu goes through here, so a hub that fails to open is
		/// reported at this assert rather than at a later, unrelated tap.
		/// </summary>
		static void ToHub()
		{
			Do("tap SidePanel/BtnTemple");
			Do("wait 2");
			Assert.Contains("menu: MenuHub", Do("screen"));
		}

		/// <summary>
		/// The tests below treat 20 as the full inventory: at that count chests report Inventory
		/// Full.
		/// </summary>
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
			// The first normal chest, opened while tutorial_chest is still unset, gives a one-star
			// Helm of Ares and leaves the coin balance at 0.
			Assert.Contains("OpenChestNormal(Clone)/Name: Helm of Ares", screen);
			Assert.Contains("OpenChestNormal(Clone)/Stars/1: *", screen);
			Assert.DoesNotContain("OpenChestNormal(Clone)/Stars/2", screen);
			Assert.Equal(0, Store.coin);
			Do("tap OpenChestNormal(Clone)/BtnClose");
			// Marking the chest tutorial done mid-test sends the next normal chest down the paid
			// path; with 0 coins the confirmation shows the whole 1,000 coins as missing.
			SecurePrefs.SetInt("tutorial_chest", 1);
			Do("tap Shop(Clone)/BtnNormal");
			Assert.Contains("GemConfirmation(Clone)/coin: 1,000", Do("screen"));
			Do("tap GemConfirmation(Clone)/BtnNo");

			// With no gems the Pandora chest only shows Not Enough Gems, and the relic count stays
			// at the single helm.
			Do("tap Shop(Clone)/BtnPandora");
			Assert.Contains("Confirmation(Clone)/title: Not Enough Gems", Do("screen"));
			Do("tap BtnNo");
			Assert.Equal(1, Relics);

			Store.AddGem(100);
			Do("tap Shop(Clone)/BtnPandora");
			screen = Do("screen");
			Assert.Contains("OpenChestPandora(Clone)/Name: ", screen);
			Assert.Contains("OpenChestPandora(Clone)/Stars/2: *", screen);
			// A Pandora chest yields a two-star relic and costs GetPromoPrice(1) gems, so 100 gems
			// drop to 100 minus that price.
			Assert.Equal(100 - RelicManager.GetPromoPrice(1), Store.gem);
			Assert.Equal(2, Relics);
			Do("tap OpenChestPandora(Clone)/BtnClose");

			while (Relics < 20) RelicManager.GetRelic(0).Add(1);
			Do("tap Shop(Clone)/BtnPandora");
			Assert.Contains("Message(Clone)/title: Inventory Full", Do("screen"));
			Assert.Equal(100 - RelicManager.GetPromoPrice(1), Store.gem);
		}

		[Fact]
		public void TheRelicMenuListsTheInventoryAndTakesARelicOffItsWearerOrDiscardsIt()
		{
			Launch();
			// Add returns the new inventory slot: the helm (relic 30, one star) becomes grid item
			// 00000 and the ring (relic 0, two stars) item 00001. The ring is put on hero 0, which
			// the menu shows as Leon.
			RelicInventorySlot helm = RelicManager.GetRelic(30).Add(1), ring = RelicManager.GetRelic(0).Add(2);
			RelicManager.Equip(ring, 0);
			ring.xp = 60;
			ToHub();
			Do("tap MenuHub/BtnRelic");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Contains("Relic/Grid/00000/Notification: new", screen);
			Assert.Contains("Relic/Grid/00001/Stars/2: *", screen);
			Assert.Contains("sprite UI Root/Detail(Clone)/Relic/Grid/00001/EquipInfo/Wearer: icon_hoplite", screen);

			// Opening the helm's detail clears its new mark. A one-star relic's xp reads 0/30, and
			// since nobody wears the helm, Equip asks nothing.
			Do("tap Grid/00000");
			Do("wait 1");
			screen = Do("screen");
			Assert.DoesNotContain("Relic/Grid/00000/Notification", screen);
			Assert.Contains("Relic/Detail/Name: Helm of Ares", screen);
			Assert.Contains("Relic/Detail/Exp/Label: 0/30", screen);
			Do("tap Detail/BtnEquip");
			Assert.DoesNotContain("Confirmation(Clone)", Do("screen"));

			Do("tap Grid/00001");
			Do("wait 1");
			Assert.Contains("Relic/Detail/Description: Heals 2 health with each hit.", Do("screen"));
			Do("tap Detail/BtnEquip");
			// Equipping the ring, which hero 0 already wears, asks first; Yes takes it off, and
			// the wearer icon disappears.
			Assert.Contains("Confirmation(Clone)/message: Ring of Life is worn by Leon. Take it off?", Do("screen"));
			Do("tap BtnYes");
			Do("wait 1");
			Assert.False(RelicManager.IsEquipped(ring));
			Assert.DoesNotContain("EquipInfo/Wearer", Do("screen"));

			// Discarding the ring leaves only the helm's inventory id. Promote stays hidden
			// because the helm's xp is 0.
			Do("tap Detail/BtnDiscard");
			Do("tap BtnYes");
			Do("wait 1");
			Assert.Equal(new[] { helm.inventoryId }, PlayerDataManager.Instance.GetAllRelicSlot().ConvertAll(r => r.inventoryId));
			screen = Do("screen");
			Assert.DoesNotContain("Relic/Grid/00001", screen);
			Assert.DoesNotContain("Relic/Detail/BtnPromote", screen);

			// The relic menu's buy button opens the shop on its gem tab, and escape from the relic
			// menu returns to the hub.
			Do("tap Relic/BtnBuy");
			Assert.Contains("button UI Root/Shop(Clone)/TabGem (on)", Do("screen"));
			Do("tap Shop(Clone)/BtnClose");
			Do("key escape");
			Do("wait 1");
			Assert.Contains("menu: MenuHub", Do("screen"));
		}

		[Fact]
		public void FusingAddsTheMaterialsXpForItsCoinPriceAndRefusesMoreOnceTheXpIsFull()
		{
			// The fuse tutorial is marked done so that Fuse opens the fuse menu directly.
			Launch(true);
			// Four one-star relics: the helm is 00000, a second helm 00001, and two copies of
			// relic 0 are 00002 and 00003.
			RelicInventorySlot helm = RelicManager.GetRelic(30).Add(1);
			RelicManager.GetRelic(30).Add(1);
			RelicManager.GetRelic(0).Add(1);
			RelicManager.GetRelic(0).Add(1);
			Store.AddCoin(1000);
			ToHub();
			Do("tap MenuHub/BtnRelic");
			Do("wait 1");
			Do("tap Grid/00000");
			Do("wait 1");
			Do("tap Detail/BtnFuse");
			Do("wait 1");
			Do("tap Grid/00001");
			Do("wait 1");
			string screen = Do("screen");
			// One material shows +20 for 100 coins. A second material raises the shown gain only
			// to +30, the one-star cap from 0/30, at 200 coins. The third material is then refused
			// because the xp would already be full.
			Assert.Contains("FuseMenu/ExpIncrease/Label: +20", screen);
			Assert.Contains("FuseMenu/BtnConfirm/Price: 100", screen);
			Do("tap Grid/00002");
			Do("wait 1");
			Do("tap Grid/00003");
			Do("wait 1");
			screen = Do("screen");
			Assert.Contains("FuseMenu/ExpIncrease/Label: +30", screen);
			Assert.Contains("FuseMenu/BtnConfirm/Price: 200", screen);
			Assert.DoesNotContain("Relic/Grid/00003 (on)", screen);

			Do("tap FuseMenu/BtnConfirm");
			Do("wait 2");
			screen = Do("screen");
			// Two materials at 100 coins each take 1,000 down to 800. The two materials are
			// removed, which leaves inventory ids 0 (the helm) and 3 (the unused one).
			Assert.Equal(800, Store.coin);
			Assert.Equal(new[] { 0, 3 }, PlayerDataManager.Instance.GetAllRelicSlot().ConvertAll(r => r.inventoryId));
			Assert.Equal(30, helm.xp);
			Assert.Contains("Relic/Detail/Exp/Label: Max", screen);
			Assert.Contains("Relic/Detail/BtnPromote", screen);
		}

		[Fact]
		public void PromotingARelicWithFullXpTakesThreeMaterialsOfItsStarAndGivesItAStar()
		{
			Launch();
			// The helm starts with two stars and 60 xp, the same value the two-star ring had.
			// Relics 0 to 3 become two-star materials at 00001 through 00004.
			RelicInventorySlot helm = RelicManager.GetRelic(30).Add(2);
			helm.xp = 60;
			for (int i = 0; i < 4; i++) RelicManager.GetRelic(i).Add(2);
			ToHub();
			Do("tap MenuHub/BtnRelic");
			Do("wait 1");
			Do("tap Grid/00000");
			Do("wait 1");
			Do("tap Detail/BtnPromote");
			Do("wait 1");
			for (int i = 1; i <= 3; i++) Do("tap Grid/0000" + i);
			Do("wait 1");
			Assert.Contains("PromoteMenu/BtnConfirm", Do("screen"));
			// Three materials are the limit: the fourth is not selected, and Material3 shows the
			// third pick with its two stars.
			Do("tap Grid/00004");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Contains("PromoteMenu/Material3/00003/Stars/2: *", screen);
			Assert.DoesNotContain("/00004 (on)", screen);

			Do("tap PromoteMenu/BtnConfirm");
			Do("wait 2");
			screen = Do("screen");
			// Promoting consumes the three chosen materials, leaving the helm (id 0) and the
			// unpicked id 4. The helm rises to three stars with its xp reset to 0.
			Assert.Equal(new[] { 0, 4 }, PlayerDataManager.Instance.GetAllRelicSlot().ConvertAll(r => r.inventoryId));
			Assert.Equal(3, helm.star);
			Assert.Equal(0, helm.xp);
			Assert.Contains("Relic/Detail/Stars/3: *", screen);
		}

		[Fact]
		public void RelicsEquippedFromTheCharacterPanelStayAfterARestartAndActInAStage()
		{
			Launch();
			RelicManager.GetRelic(30).Add(1);
			RelicManager.GetRelic(30).Add(1);
			RelicManager.GetRelic(4).Add(1);
			// The character panel's Relic1 opens the selection on slot 1; the helm (00000) fills
			// it.
			Do("tap CharacterPanel/Relic1");
			Do("wait 1");
			Do("tap RelicSelect(Clone)/Grid/00000");
			Do("wait 1");
			Assert.Contains("RelicSelect(Clone)/Name: Helm of Ares", Do("screen"));
			Do("tap RelicSelect(Clone)/Slot2");
			Do("wait 1");
			string screen = Do("screen");
			Assert.Contains("RelicSelect(Clone)/Slot2/Selected: active", screen);
			// Once slot 2 is chosen, the second helm (00001) is no longer listed, because the hero
			// already wears relic 30. Relic 4 (00002) then goes into slot 2.
			Assert.DoesNotContain("RelicSelect(Clone)/Grid/00001", screen);
			Do("tap RelicSelect(Clone)/Grid/00002");
			Do("wait 1");
			// The selection's buy button opens the shop on its chest tab; closing it returns to
			// the selection, and Confirm saves both slots.
			Do("tap RelicSelect(Clone)/BtnBuy");
			Assert.Contains("button UI Root/Shop(Clone)/TabChest (on)", Do("screen"));
			Do("tap Shop(Clone)/BtnClose");
			Do("tap RelicSelect(Clone)/BtnConfirm");
			Do("wait 1");
			screen = Do("screen");
			Assert.Contains("sprite UI Root/Main(Clone)/MainMenu/CharacterPanel/Relic2: icon_relic_4", screen);

			// Starting again on the same root reloads the saved data, so the slot icons show that
			// the equips persisted.
			HostRun.Start(root);
			Assert.Contains("sprite UI Root/Main(Clone)/MainMenu/CharacterPanel/Relic1: icon_relic_30", Do("screen"));
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			Assert.Contains("sprite UI Root/Main(Clone)/InGameMenu/Relic2: icon_relic_4", Do("screen"));
			// A stage is started and the field is polled once per game second, for at most 15
			// seconds, until a line reports a dead zombie.
			bool struck = false;
			for (int i = 0; i < 15 && !struck; i++)
			{
				Do("wait 1");
				struck = System.Text.RegularExpressions.Regex.IsMatch(Do("field"), "zombie .* dead");
			}
			Assert.True(struck);
		}

		[Fact]
		public void StashedChestsOpenOneByOneIntoRelicsWhileTheInventoryHasRoom()
		{
			Launch();
			// Two Pandora chests are given, then the game restarts on the same root and starts
			// with them. The inventory is then filled to 19, so that one opening makes it full.
			Store.Give("chest_pandora", 2);
			HostRun.Start(root);
			while (Relics < 19) RelicManager.GetRelic(0).Add(1);
			ToHub();
			Assert.Contains("MenuHub/BtnChestStash/Marker: !", Do("screen"));
			Do("tap MenuHub/BtnChestStash");
			string screen = Do("screen");
			Assert.Contains("ChestStash(Clone)/Pandora: 2", screen);
			// The stash shows only kinds it holds: with no normal chests there is no BtnNormal.
			Assert.DoesNotContain("ChestStash(Clone)/BtnNormal", screen);
			Do("tap ChestStash(Clone)/BtnPandora");
			Assert.Contains("OpenChestPandora(Clone)/Stars/2: *", Do("screen"));
			Do("tap OpenChestPandora(Clone)/BtnClose");
			Assert.Contains("ChestStash(Clone)/Pandora: 1", Do("screen"));
			Assert.Equal(20, Relics);

			// At 20 relics the stash refuses to open, and the chest stays in the balance.
			Do("tap ChestStash(Clone)/BtnPandora");
			Assert.Contains("Message(Clone)/title: Inventory Full", Do("screen"));
			Do("tap Message(Clone)/BtnOk");
			Assert.Equal(1, Store.GetBalance("chest_pandora"));

			// Freeing one slot lets the last chest open. A count of 0 removes both its button and
			// the hub's marker.
			RelicManager.Remove(0);
			Do("tap ChestStash(Clone)/BtnPandora");
			Do("tap OpenChestPandora(Clone)/BtnClose");
			screen = Do("screen");
			Assert.Contains("ChestStash(Clone)/Pandora: 0", screen);
			Assert.DoesNotContain("ChestStash(Clone)/BtnPandora", screen);
			Assert.DoesNotContain("MenuHub/BtnChestStash/Marker", screen);
		}

		[Fact]
		public void TheGalleryShowsLockedRelicsDarkAndAnUnlockedOnesFiveStarTextAndClearsItsNewMarkWhenViewed()
		{
			// The tutorial's first normal chest gives Helm of Ares (relic 30), so that is the only
			// unlocked entry in the gallery.
			Launch();
			ToHub();
			Do("tap MenuHub/BtnShop");
			Do("tap Shop(Clone)/BtnNormal");
			Do("tap OpenChestNormal(Clone)/BtnClose");
			Do("tap Shop(Clone)/BtnClose");
			Do("wait 1");
			Do("tap MenuHub/BtnAlmanac");
			Do("wait 1");
			Do("tap Almanac/BtnRelicGallery");
			Do("wait 2");
			string screen = Do("screen");
			// Relic 0 is not owned, so its icon carries the (dark) suffix. The newline after
			// icon_relic_30 asserts that the helm's icon has no suffix at all.
			Assert.Contains("sprite UI Root/Detail(Clone)/RelicGallery/Grid/00000/Icon: icon_relic_0 (dark)", screen);
			Assert.Contains("sprite UI Root/Detail(Clone)/RelicGallery/Grid/00030/Icon: icon_relic_30\n", screen);
			Assert.Contains("RelicGallery/Grid/00030/Notification: new", screen);
			Do("tap RelicGallery/Grid/00030");
			Do("wait 1");
			screen = Do("screen");
			Assert.Contains("RelicGallery/Name: Helm of Ares", screen);
			// The gallery always shows a relic at five stars, whatever star the copy owned has.
			// Viewing the entry clears its new mark.
			Assert.Contains("RelicGallery/Stars/5: *", screen);
			Assert.Contains("RelicGallery/Description: Below half health, +5 attack for every tenth of health lost.", screen);
			Assert.DoesNotContain("Notification", screen);
			Do("key escape");
			Do("wait 2");
			Assert.Contains("menu: Almanac", Do("screen"));
		}

		// The rules the menus rest on: one wearer per relic, no hero wearing one relic twice, a discarded relic taken off, a promotion only with same-star materials; and every relic's asset at every star.
		[Fact]
		public void ARelicHasOneWearerAndAHeroWearsEachRelicOnce()
		{
			Launch();
			RelicInventorySlot helm = RelicManager.GetRelic(30).Add(1), helm2 = RelicManager.GetRelic(30).Add(1), ring = RelicManager.GetRelic(0).Add(2);
			// The two-argument Equip puts the helm on hero 0's slot 0. A second copy of relic 30
			// on hero 0's slot 1 is refused, and the slot reads -1.
			RelicManager.Equip(helm, 0);
			RelicManager.Equip(helm2, 0, 1);
			Assert.Equal(-1, PlayerDataManager.Instance.GetEquippedRelic(0, 1));
			// Equipping the helm on hero 1 moves it, clearing hero 0's slot 0. Removing the helm
			// then also clears hero 1's slot 1.
			RelicManager.Equip(helm, 1, 1);
			Assert.Equal(-1, PlayerDataManager.Instance.GetEquippedRelic(0, 0));
			Assert.Equal(1, RelicManager.GetEquipper(helm).id);
			RelicManager.Remove(helm);
			Assert.Equal(-1, PlayerDataManager.Instance.GetEquippedRelic(1, 1));

			// helm2 has full one-star xp, but the ring among its materials has two stars. The
			// promotion therefore leaves helm2 at one star and keeps all four slots: helm2, the
			// ring, and the two new one-star relics.
			helm2.xp = 30;
			RelicManager.Promote(helm2, null, ring, RelicManager.GetRelic(1).Add(1), RelicManager.GetRelic(2).Add(1));
			Assert.Equal(1, helm2.star);
			Assert.Equal(4, Relics);

			// Every relic must yield a non-null asset for each star from 1 to 5.
			foreach (RelicData relic in RelicManager.GetAllRelics().Values)
				for (int star = 1; star <= 5; star++) Assert.NotNull(relic.GetRelic(star));
		}

		[Fact]
		public void TheCharacterMenusSlotsEquipTheOwnedHeroOnly()
		{
			Launch();
			// The only relic, relic 3 at two stars, gets inventory id 0, which is the value the
			// final assert reads back.
			RelicManager.GetRelic(3).Add(2);
			ToHub();
			Do("tap MenuHub/BtnCharacter");
			Do("wait 2");
			// Ariadne's slot opens no selection, because only owned heroes can equip. Leon's
			// Relic2 opens it on slot 2.
			Do("tap 01.Ariadne/Btn");
			Do("wait 1");
			Do("tap Character/Relic2");
			Do("wait 1");
			Assert.DoesNotContain("RelicSelect(Clone)", Do("screen"));
			Do("tap 00.Leon/Btn");
			Do("wait 1");
			Do("tap Character/Relic2");
			Do("wait 1");
			Assert.Contains("RelicSelect(Clone)/Slot2/Selected: active", Do("screen"));
			Do("tap RelicSelect(Clone)/Grid/00000");
			Do("tap RelicSelect(Clone)/BtnConfirm");
			Do("wait 1");
			string screen = Do("screen");
			// Only the second slot's star row is filled. GetEquippedRelic(0, 1) returns the
			// equipped inventory id, 0, where an empty slot reads -1.
			Assert.Contains("sprite UI Root/Detail(Clone)/Character/Relic2: icon_relic_3", screen);
			Assert.Contains("Character/Stars2/2: *", screen);
			Assert.DoesNotContain("Character/Stars1/1", screen);
			Assert.Equal(0, PlayerDataManager.Instance.GetEquippedRelic(0, 1));
		}
	}
}
