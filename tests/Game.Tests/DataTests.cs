/*
 * Each test opens a new saved-data folder over the shipped data file and closes it afterwards. The
 * tests then read stages, relics, zombies, stamina, experience and run records through the game's
 * managers. Where saving matters, a test writes through a manager, calls
 * PlayerDataManager.Instance.Load and checks that the values read back are the same.
 */
using System;
using System.IO;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// The shipped data file through the game's managers, with the saved data in a fresh folder.
	public class DataTests : IDisposable
	{
		/// <summary>
		/// The name takes a new GUID each time, and xUnit builds a new instance for each test, so
		/// no two tests share saved data.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "data-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Runs before every test in this order: the engine is reset, then the data folder is
		/// opened, then the characters are initialized.
		/// </summary>
		public DataTests()
		{
			Engine.Reset();
			GameData.Open(root);
			CharacterManager.Initialize();
		}

		public void Dispose()
		{
			GameData.Close(root);
		}

		[Fact]
		public void StageRelicAndZombieManagersLoadTheirRows()
		{
			// Assert.Equal compares sequences in order, so the worlds must come back as 0, 1, 999
			// and no others.
			Assert.Equal(new[] { 0, 1, 999 }, StageManager.GetAllWorld().Keys);
			Assert.True(StageManager.GetWorld(999).IsUnlocked());
			Assert.Equal(0, StageManager.latestStage.id);
			Assert.Equal(StageData.StageType.Boss, StageManager.GetStage(3).GetStageData().stageType);
			Assert.Equal(1, StageManager.GetStage(2).GetNextStage().worldId);
			Assert.Equal("chest_normal", RelicManager.GetChestByStoreId("chest_normal").storeId);
			Assert.Equal(3, RelicManager.chestTables.Count);
			Assert.Equal(30, RelicManager.GetRelic(30).id);
			Assert.Equal(2, ZombieManager.GetAllSkin()[0].Count);
			Assert.Equal(1, ZombieManager.GetSkinBySkinId(2).zombieId);
			Assert.Equal(0, ZombieManager.GetSkin(0).id);
		}

		[Fact]
		public void StaminaIsUsedAndComesBackWithTime()
		{
			PlayerCharacter pc = CharacterManager.GetCharacter(0);
			int max = CharacterManager.GetMaxStamina(pc);
			int used = 0;
			// The handler adds up each reported diff. After UseStamina(pc, 2) it holds 2, so diff
			// is the positive amount spent.
			CharacterManager.onStaminaUse += (c, stamina, diff) => used += diff;

			Assert.True(StageManager.GetStage(0).cost <= max);
			CharacterManager.UseStamina(pc, 2);
			Assert.Equal(max - 2, CharacterManager.GetStamina(pc));
			Assert.Equal(2, used);
			// About ten minutes until the next point comes back, less the little time the test has
			// taken so far.
			Assert.InRange(CharacterManager.GetTimeLeft(pc), 590f, 600f);

			// Ten minutes later one point is back; long after, stamina is full and stays at its maximum.
			PlayerDataManager.Instance.data.lastAdded[pc.id] -= 600;
			// Moving lastAdded 600 seconds into the past returns one point: max - 2 becomes max -
			// 1.
			Assert.Equal(max - 1, CharacterManager.GetStamina(pc));
			// Another 6000 seconds would be worth ten more points, but stamina stops at max and
			// the timer reads 0.
			PlayerDataManager.Instance.data.lastAdded[pc.id] -= 6000;
			Assert.Equal(max, CharacterManager.GetStamina(pc));
			Assert.Equal(0f, CharacterManager.GetTimeLeft(pc));
		}

		[Fact]
		public void ExperienceLevelsACharacterUpWithItsBonusGems()
		{
			// The Soomla store is set up before the gem balance is read and credited.
			SoomlaStore.Initialize(new StoreAsset());
			PlayerCharacter pc = CharacterManager.GetCharacter(1);
			int gems = Store.gem;
			int bonus = CharacterManager.GetBonusGem(pc);
			int req = CharacterManager.GetReqExp(pc);

			// One full requirement plus 30. If req were 100, adding 130 gives level 1 with 30 left
			// over, and the bonus gems are credited once.
			CharacterManager.AddExp(pc.id, req + 30);

			Assert.Equal(1, CharacterManager.GetLevel(pc));
			Assert.Equal(30, CharacterManager.GetExp(pc));
			Assert.Equal(gems + bonus, Store.gem);
			PlayerDataManager.Instance.Load();
			Assert.Equal(1, CharacterManager.GetLevel(pc));
			Assert.Equal(30, CharacterManager.GetExp(pc));
		}

		[Fact]
		public void ARelicAddedEquippedAndRemovedIsSavedAndReadBack()
		{
			// Adds relic 30 at two stars, then equips it on character 2 in slot 1, as the later
			// GetEquipped(2, 1) and GetEquipper().id show.
			RelicInventorySlot slot = RelicManager.GetRelic(30).Add(2);
			slot.Equip(2, 1);

			PlayerDataManager.Instance.Load();
			RelicInventorySlot saved = RelicManager.GetEquipped(2, 1);
			Assert.Equal(30, saved.relicId);
			Assert.Equal(2, saved.star);
			Assert.True(RelicManager.GetRelic(30).IsUnlocked());
			Assert.Equal(2, saved.GetEquipper().id);

			saved.Remove();
			PlayerDataManager.Instance.Load();
			Assert.Empty(RelicManager.InventoryEnumerator);
			Assert.Null(RelicManager.GetEquipped(2, 1));
		}

		[Fact]
		public void RunsAddUpToTotalsThatKeepKillsAndTheMostPlayedCharacter()
		{
			// Three runs, character 2 twice and 1 once. Each has 3 kills of zombie 0 and 2 gems;
			// the scores are 200, 200 and 100.
			foreach (int charId in new[] { 2, 2, 1 })
			{
				RecordData run = new RecordData();
				run.charId = charId;
				run.score = 100 * charId;
				run.AddKill(0, 3);
				run.AddItem("currency_gem", 2);
				PlayerDataManager.Instance.SaveRecord(run);
			}

			// Kills add up across runs: 3 × 3 = 9.
			Assert.Equal(9, PlayerDataManager.Instance.totalRecord.killCount[0]);
			RecordData last = PlayerDataManager.Instance.lastRecord;
			// The + operator gives a new sum (3 + 3 = 6) and leaves last at 3.
			Assert.Equal(6, (last + last).killCount[0]);
			Assert.Equal(3, last.killCount[0]);
			PlayerDataManager.Instance.Load();
			// Gems sum to 6. The total's score keeps the best run (200, not 500), and its charId
			// is the character played most (2). The last record is character 1's.
			Assert.Equal(6, (int)PlayerDataManager.Instance.totalRecord.collectedItems["currency_gem"]);
			Assert.Equal(2, PlayerDataManager.Instance.totalRecord.charId);
			Assert.Equal(200, (int)PlayerDataManager.Instance.totalRecord.score);
			Assert.Equal(1, PlayerDataManager.Instance.lastRecord.charId);
			// Only zombie 0 has kills recorded, so only it is unlocked.
			Assert.True(PlayerDataManager.Instance.IsZombieUnlocked(0));
			Assert.False(PlayerDataManager.Instance.IsZombieUnlocked(1));
		}
	}
}
