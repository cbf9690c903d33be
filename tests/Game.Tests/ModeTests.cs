using System;
using System.IO;
using System.Reflection;
using Fentaza.Framework;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The other modes' stages as the host boots them: the Defend stage built from the data file's row, with its villagers.
	public class ModeTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "mode-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		// The start as Program.Main does it, with the intro and the tutorials seen, up to the main menu with the news closed.
		void Launch()
		{
			HostRun.Start(root);
		}

		static string Do(string line) { return HostRun.Do(line); }

		[Fact]
		public void ADefendStageIsLostOnceEveryVillagerIsDeadThoughTheHeroLives()
		{
			Launch();
			Assert.True(StageManager.GetStage(1).Play());
			Do("wait 4");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			Assert.Matches(@"Villager\(Clone\) x=\S+ y=0.0 hp=100 (idle|walk)", Do("field"));

			foreach (VillagerControl villager in UnityEngine.Object.FindObjectsOfType<VillagerControl>())
				villager.GetComponent<Targetable>().Hurt(1000f, Vector2.zero);
			Do("wait 0.5");
			Assert.Contains("menu: BeforeEnd", Do("screen"));
			Assert.Equal(0.5f, Time.timeScale);
			Do("wait 6");

			string screen = Do("screen");
			Assert.Contains("LoseDialog(Clone)/Title: Defeated", screen);
			Assert.False(GameController.Instance.player.GetComponent<PlayerBehavior>().target.IsDead);
			Assert.False(StageManager.IsUnlocked(2));
		}

		// An endless run from the main menu's play button, ended from the pause menu after the given seconds; returns the game-over screen.
		static string PlayEndless(int seconds)
		{
			Do("tap BtnPlay");
			Do("wait " + seconds);
			string screen = Do("screen");
			Assert.Contains("scene: EndlessScene", screen);
			Assert.Contains("InGameMenu/Waves: 0/15 souls", screen);
			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 5");
			return Do("screen");
		}

		[Fact]
		public void AnEndlessRunsScoreBecomesTheSavedBestWhichALowerRunNeitherBeatsNorLowers()
		{
			Launch();
			string screen = PlayEndless(8);
			int best = RecordMonitor.score;
			Assert.InRange(best, 5 * 6, 5 * 8);
			Assert.Contains("LoseDialog(Clone)/HighScore/Label: High score!", screen);
			Assert.Equal(best, (int)PlayerDataManager.Instance.totalRecord.score);

			Do("tap BtnMain");
			Do("wait 3");
			screen = PlayEndless(3);

			Assert.InRange(RecordMonitor.score, 5, best - 5);
			Assert.DoesNotContain("High score!", screen);
			Assert.Equal(best, (int)PlayerDataManager.Instance.totalRecord.score);
			Assert.Equal(2, (int)PlayerDataManager.Instance.totalRecord.totalGamesPlayed);
		}
	}
}
