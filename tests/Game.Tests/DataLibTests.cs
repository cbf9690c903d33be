/*
 * Covers the data layer on a temporary root set through Application.SetDataPaths: encrypted save
 * files, secure prefs, wave tables and the SQLite wrapper. Each test gets a fresh persistent and
 * streaming folder after an engine reset. Dispose closes any SQLite connection and then deletes
 * the whole root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DataLibTests : IDisposable
	{
		private readonly string root = Path.Combine(Path.GetTempPath(), "datalib-" + Guid.NewGuid().ToString("N"));

		public DataLibTests()
		{
			Engine.Reset();
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
		}

		public void Dispose()
		{
			SQLite.Close();
			Directory.Delete(root, true);
		}

		[Fact]
		public void StorageSavesPlayerDataEncryptedAndReadsItBack()
		{
			// Fills one field of each kind (int, long, int array, double map entry, bool map entry
			// and a nested record) so the round trip covers them all.
			var data = new PlayerData();
			data.selectedChar = 2;
			data.blessingLastRoll = 1700000000L;
			data.upgradeData[2] = new[] { 1, 0, 3, 0 };
			data.lastAdded[2] = 1.5e9;
			data.unlockedStage[4] = true;
			data.totalRecord.score = 1200;
			data.totalRecord.playTime = 95.25f;

			Storage.Serialize(data, "saves/player");
			string onDisk = File.ReadAllText(Path.Combine(Application.persistentDataPath, "saves/player"));
			var back = Storage.Deserialize<PlayerData>("saves/player");

			// The field name is absent from the file but present after SecureMe.Decrypt, so the
			// file holds encrypted JSON.
			Assert.DoesNotContain("selectedChar", onDisk);
			Assert.Contains("\"selectedChar\":2", SecureMe.Decrypt(onDisk));
			Assert.Equal(2, back.selectedChar);
			Assert.Equal(1700000000L, back.blessingLastRoll);
			Assert.Equal(new[] { 1, 0, 3, 0 }, back.upgradeData[2]);
			Assert.Equal(1.5e9, back.lastAdded[2]);
			Assert.True(back.unlockedStage[4]);
			Assert.Equal(1200, (int)back.totalRecord.score);
			Assert.Equal(95.25f, back.totalRecord.playTime);
		}

		[Fact]
		public void StorageGivesDefaultForAMissingOrUnreadableFile()
		{
			// A file in a foreign format yields the default instead of throwing, and so do missing
			// files: null for reference types and the zero DateTime.
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "LockMap"), "not the save format");

			Assert.Null(Storage.Deserialize<Dictionary<string, bool>>("LockMap"));
			Assert.Null(Storage.Deserialize<string>("UserId"));
			Assert.Equal(default(DateTime), Storage.Deserialize<DateTime>("StarterPack"));
		}

		[Fact]
		public void StorageOverwritesALongerOlderFileWhole()
		{
			var start = new DateTime(2026, 12, 14, 9, 30, 0, DateTimeKind.Utc);
			// A 500-character string is followed by a much shorter value; reading back the short
			// value proves the old tail was cut off. The byte writes check the same with 500 and
			// then 3 bytes.
			Storage.Serialize(new string('x', 500), "StarterPack");
			Storage.Serialize(start, "StarterPack");

			Assert.Equal(start, Storage.Deserialize<DateTime>("StarterPack"));
			Storage.Write("blob", new byte[500]);
			Storage.Write("blob", new byte[] { 1, 2, 3 });
			Assert.Equal(new byte[] { 1, 2, 3 }, Storage.ReadFromPersistent("blob"));
		}

		[Fact]
		public void WaveDataReadsItsSpawnTableFromJson()
		{
			// 12.0 is read as the integer 12; the misspelled literal "tru" throws FormatException.
			var wave = new WaveData("{ \"canDuplicate\": true, \"spawnList\": [ {\"zombieId\": 3, \"skinId\": 1}, {\"zombieId\": 12.0, \"skinId\": -1} ] }");

			Assert.True(wave.canDuplicate);
			Assert.Equal(new[] { 3, 12 }, wave.spawnList.ConvertAll(p => p.zombieId));
			Assert.Equal(new[] { 1, -1 }, wave.spawnList.ConvertAll(p => p.skinId));
			Assert.Throws<FormatException>(() => new WaveData("{ \"canDuplicate\": tru }"));
		}

		[Fact]
		public void RandomWaveListGivesNoWaveWhenNoneIsEligible()
		{
			var list = ScriptableObject.CreateInstance<WaveList>();
			// With max 1, the first GetWave returns the only wave, and the second returns null
			// once that wave has reached its limit.
			list.waveDatas = new[] { new WaveDataContainer { waveData = new WaveData { canDuplicate = true }, max = 1 } };

			Assert.NotNull(list.GetWave());
			Assert.Null(list.GetWave());
		}

		[Fact]
		public void DailyLoginStampIsKeptInSecurePrefsAcrossARestart()
		{
			var today = new DateTime(2026, 12, 14);
			string persistent = Application.persistentDataPath, streaming = Application.streamingAssetsPath;

			// The first call for a day returns true and records the stamp; a second call on the
			// same day returns false.
			Assert.True(DateTimeUtil.IsUniqueToday("unique_login_timestamp", today));
			Assert.False(DateTimeUtil.IsUniqueToday("unique_login_timestamp", today));
			SecurePrefs.Save();
			// Another persistent folder holds no stamp, so the call returns true there; switching
			// back restores the saved stamp.
			Application.SetDataPaths(Path.Combine(root, "other"), streaming);
			Assert.True(DateTimeUtil.IsUniqueToday("unique_login_timestamp", today, false));
			Application.SetDataPaths(persistent, streaming);

			// 20 hours after midnight is still the same day, so false; the next day is new again.
			// The key never appears in plain text in the prefs file.
			Assert.False(DateTimeUtil.IsUniqueToday("unique_login_timestamp", today.AddHours(20), false));
			Assert.True(DateTimeUtil.IsUniqueToday("unique_login_timestamp", today.AddDays(1)));
			Assert.DoesNotContain("unique_login", File.ReadAllText(Path.Combine(persistent, "SecurePrefs.txt")));
		}

		[Fact]
		public void SQLiteCopiesTheDataFileOnceThenReadsAndWritesIt()
		{
			Directory.CreateDirectory(Application.streamingAssetsPath);
			// Builds the data file in the streaming folder for OpenAtPersistent to copy.
			SQLite.Open(Path.Combine(Application.streamingAssetsPath, "base_data.db"));
			SQLite.ExecuteQuery("CREATE TABLE stage (id INTEGER PRIMARY KEY, name TEXT, duration REAL, icon BLOB, note TEXT)", false);
			SQLite.ExecuteQuery("INSERT INTO stage VALUES (?, ?, ?, ?, ?)", false, 4, "Forest", 12.5, new byte[] { 1, 2 }, null);
			SQLite.Close();

			// Returns 1 on the first open, when the file is copied, and 0 later. The rename
			// survives the second open, which shows the copy is not redone.
			Assert.Equal(1, SQLite.OpenAtPersistent("base_data.db"));
			var row = SQLite.ExecuteQuery("SELECT * FROM stage WHERE id = ?", true, 4)[0];
			SQLite.ExecuteQuery("UPDATE stage SET name = ? WHERE id = ?", false, "Swamp", 4);
			SQLite.Close();
			Assert.Equal(0, SQLite.OpenAtPersistent("base_data.db"));
			var renamed = SQLite.ExecuteQuery("SELECT name FROM stage", true);
			SQLite.Close();

			// Column types come back as int, string, double, byte array and null.
			Assert.Equal(new object[] { 4, "Forest", 12.5, new byte[] { 1, 2 }, null }, new[] { row["id"], row["name"], row["duration"], row["icon"], row["note"] });
			Assert.Equal("Swamp", Assert.Single(renamed)["name"]);
		}

		[Fact]
		public void SQLiteRunsQueuedAsyncQueriesInOrderOverLaterFrames()
		{
			// A game that an earlier test left mid-query keeps its routine at the head of the static queue.
			((Queue<System.Collections.IEnumerator>)typeof(SQLite).GetField("queryQueue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
			// Queued queries run only as routines on a Coroutiner over frames, so nothing has run
			// before Engine.Run.
			new GameObject("Coroutiner").AddComponent<Coroutiner>();
			SQLite.Open(Path.Combine(Application.persistentDataPath, "async.db"));
			SQLite.ExecuteQuery("CREATE TABLE unlockables (id INTEGER, progress REAL)", false);
			var seen = new List<string>();
			SQLite.ExecuteQueryAsync("INSERT INTO unlockables VALUES (?, ?)", false, r => seen.Add("insert"), 7, 0.5);
			SQLite.ExecuteQueryAsync("SELECT id, progress FROM unlockables", true, r => seen.Add("read " + r[0]["id"] + " " + r[0]["progress"]));

			Assert.Empty(seen);
			Engine.Run(1f);
			SQLite.Close();

			// Callbacks run in queue order: the insert first, then the read that sees its row, 7
			// and 0.5.
			Assert.Equal(new[] { "insert", "read 7 0.5" }, seen);
		}

		[Fact]
		public void SQLiteRejectsBadSqlAndAnswersNullWhenClosed()
		{
			SQLite.Open(Path.Combine(Application.persistentDataPath, "bad.db"));
			// Misspelled SQL throws; once closed, the wrapper reports no connection and
			// ExecuteQuery returns null.
			Assert.ThrowsAny<Exception>(() => SQLite.ExecuteQuery("SELEC 1", true));
			SQLite.Close();

			Assert.False(SQLite.isConnected);
			Assert.Null(SQLite.ExecuteQuery("SELECT 1", true));
		}
	}
}
