using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The Boss and Timed stages played from the level select with the host's typed commands: the crystal, the Lich King, the fever and the countdown.
	public class BossTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "boss-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		static string Do(string line) { return HostRun.Do(line); }

		// The start with the intro and the first-run tutorial seen, the stages up to the given one unlocked; the stage played from the level select.
		void Play(int stage)
		{
			HostRun.Start(root);
			for (int i = 1; i <= stage; i++) PlayerDataManager.Instance.UnlockStage(i);
			Do("tap BtnLevelSelect");
			for (int i = 0; i < stage; i++) Do("tap LevelSelect(Clone)/BtnNext");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
		}

		// Strikes on both sides (rounds of the given count), using the power skill when it is ready, until the screen is done; returns it.
		internal static string Fight(Func<string, bool> done, int strikes = 4)
		{
			string screen = "";
			for (int i = 0; i < 100 && !done(screen = Do("screen")); i++)
				Do(screen.Contains("SkillBtn (disabled)") ? HostRun.Strike.Replace("repeat 4", "repeat " + strikes) : "tap SkillBtn");
			Assert.True(done(screen), screen);
			return screen;
		}

		// Walks up to the boss (or the zombie of that name) and strikes it (the power skill when ready), until the screen is done; returns it.
		static string FightBoss(Func<string, bool> done, string name = "LichKing")
		{
			string screen = "";
			for (int i = 0; i < 100 && !done(screen = Do("screen")); i++)
			{
				Match boss = Regex.Match(Do("field"), @"zombie " + name + @"\(Clone\) x=(\S+)");
				float dx = boss.Success ? float.Parse(boss.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) - GameController.Instance.player.transform.position.x : 0f;
				string side = dx < 0 ? "LeftBtn" : "RightBtn";
				if (Mathf.Abs(dx) > 1.2f) Do("repeat 1 press " + side + "; wait " + Mathf.Min(1f, (Mathf.Abs(dx) - 1f) / 4f).ToString(System.Globalization.CultureInfo.InvariantCulture) + "; release " + side);
				Do(screen.Contains("SkillBtn (disabled)") ? "repeat 3 press " + side + "; release " + side + "; tap AttackBtn; wait 0.3" : "tap SkillBtn");
			}
			Assert.True(done(screen), screen);
			return screen;
		}

		// Through a fever: the hero flies up and falls, tilted toward the nearest zombie below (x the side, y the strength) as the player steers,
		// until the fever's count of caught zombies is gone from the HUD; returns the last count shown. onStep sees each step's screen.
		static int FallCatching(Transform hero, Action<string> onStep, out float top)
		{
			int caught = -1;
			top = 0f;
			string screen;
			for (int i = 0; i < 120 && ((screen = Do("screen")).Contains("Fever/Count") || caught < 0); i++)
			{
				Match m = Regex.Match(screen, @"InGameMenu/Fever/Count: (\d+)");
				if (m.Success) caught = int.Parse(m.Groups[1].Value);
				onStep(screen);
				top = Mathf.Max(top, hero.position.y);
				Match z = Regex.Match(Do("field"), @"pickup FeverZombie\(Clone\) x=(\S+)");
				float dx = z.Success ? float.Parse(z.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) - hero.position.x : 0f;
				Do("tilt " + (dx > 0 ? "-1 " : "1 ") + Mathf.Min(1f, Mathf.Abs(dx)).ToString(System.Globalization.CultureInfo.InvariantCulture));
				Do("wait 0.05");
			}
			Do("wait 1");
			return caught;
		}

		[Fact]
		public void TheBossStageFillsTheCrystalThenItsLichKingsDeathEndsInTheFeverAndTheWin()
		{
			Play(3);
			Assert.Contains("InGameMenu/Waves: 0/15 souls", Do("screen"));
			Assert.DoesNotContain("BossHP", Do("screen"));

			string screen = Fight(s => s.Contains("BossHP/Name: Lich King"));
			Assert.Contains("Waves: 15/15 souls", screen);
			Assert.True(((BasicGame)GameController.Instance).isFinalWave);
			Assert.Matches(@"zombie LichKing\(Clone\) x=\S+ y=0.0 hp=\d+ ", Do("field"));

			// The boss's death stops the spawning; the fly-off can't be paused (a harmless tap) and the hero can't be hurt.
			// It falls fake-dead (its one death), then dies once its phylactery is struck down.
			Assert.Equal(1, KillLichKing().deathCounter);
			Do("tap BtnPause");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			Transform hero = GameController.Instance.player.transform;
			Assert.NotNull(hero.GetComponent<Invulnerable>());
			int coins = RecordMonitor.coinCollected;
			bool exploded = false;
			float top;
			int caught = FallCatching(hero, s => exploded |= GameObject.Find("CrystalExplode(Clone)") != null, out top);
			Assert.True(exploded);
			Assert.True(top > 15f, "flew to " + top);
			Assert.InRange(caught, 1, 10);
			Assert.True(hero.position.y < 1f);
			Assert.True(RecordMonitor.coinCollected >= coins + 5 * caught);
			Do("wait 5");
			Assert.Contains("WinDialog(Clone)/Title: Stage clear!", Do("screen"));
			Do("wait 7");
			Assert.Equal(1, (int)PlayerDataManager.Instance.totalRecord.totalFever);
		}

		// Fights the Lich King until it has fallen fake-dead and then died (its boss bar gone); returns it.
		internal static LichKingTarget KillLichKing()
		{
			LichKingTarget lich = BossNotifier.BossInstance.GetComponent<LichKingTarget>();
			bool fakeDead = false;
			FightBoss(s => (fakeDead |= lich.isFakeDead) && !s.Contains("BossHP"));
			return lich;
		}

		static float Countdown(string screen)
		{
			Match m = Regex.Match(screen, @"InGameMenu/Waves: (\d+)m (\d+)s");
			Assert.True(m.Success, screen);
			return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
		}

		[Fact]
		public void AHeroRevivedInTheBossStageFacesNewWaves()
		{
			Play(3);
			Store.Give("blessing_hades", 1);
			for (int i = 0; i < 100 && !Do("screen").Contains("menu: BeforeEnd"); i++) Do("wait 1");
			int waves = BasicZombieSpawner.Instance.waveCounter;
			Do("tap HadesRevive");
			Do("wait 5");

			Assert.Contains("menu: InGameMenu", Do("screen"));
			Assert.True(BasicZombieSpawner.Instance.waveCounter > waves);
		}

		[Fact]
		public void TheTimedStagesCountdownStopsWhilePausedAndItsEndIsAWin()
		{
			Play(2);
			float left = Countdown(Do("screen"));
			Assert.InRange(left, 80, 89);

			// Paused (a tap on the pause button mid-fight), the countdown holds.
			Do("tap BtnPause");
			Do("wait 10");
			Assert.Contains("menu: PauseMenu", Do("screen"));
			Do("tap BtnResume");
			Assert.InRange(Countdown(Do("screen")), left - 1, left);

			string screen = Fight(s => s.Contains("GameOverMenu"));
			Do("wait 5");
			Assert.Contains("WinDialog(Clone)/Title: Stage clear!", Do("screen"));
			Assert.True(StageManager.IsUnlocked(3));
		}

		[Fact]
		public void DyingInTheTimedStageEndsItInAWinToo()
		{
			Play(2);
			Assert.False(StageManager.IsUnlocked(3));
			// A server sync during the stage refreshes the stage cache; the win still opens the next world's padlock.
			StageManager.RefreshStageCache();
			GameController.Instance.player.GetComponent<PlayerBehavior>().target.Hurt(1000f, Vector2.zero);
			Do("wait 6");
			string screen = Do("screen");
			Assert.Contains("WinDialog(Clone)/Title: Stage clear!", screen);
			Assert.DoesNotContain("BeforeEnd", screen);
			Assert.True(StageManager.IsUnlocked(3));
			Assert.Equal(UILock.LockStatus.Unlocked, UILock.CheckStatus("lock_world_01"));
		}

		[Fact]
		public void AnEndlessRunsCrystalEndsInAFeverThatCountsTheCatchesAndAdvancesTheRecordAndTheFeverMission()
		{
			HostRun.Start(root);
			Assert.Equal(0.0, Convert.ToDouble(SQLite.ExecuteQuery("SELECT progress FROM unlockables WHERE id = 4", true)[0]["progress"]));
			Do("tap BtnPlay");
			Do("wait 4");
			Assert.Contains("scene: EndlessScene", Do("screen"));
			Fight(s => s.Contains("BossHP/Name: Lich King"));
			KillLichKing();
			Transform hero = GameController.Instance.player.transform;
			int coins = RecordMonitor.coinCollected;
			float top;
			// In the air the controls are gone: a tap on the attack button finds nothing.
			int caught = FallCatching(hero, s => { if (hero.position.y >= 5f) Assert.Equal("no active object AttackBtn", Do("tap AttackBtn")); }, out top);
			Assert.True(top > 15f, "flew to " + top);
			Assert.InRange(caught, 1, 10);
			Assert.True(hero.position.y < 1f);
			Assert.True(RecordMonitor.coinCollected >= coins + 5 * caught);
			Assert.Contains("InGameMenu/Waves: 0/15 souls", Do("screen"));

			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 5");
			Assert.Equal(1, (int)PlayerDataManager.Instance.totalRecord.totalFever);
			Assert.Equal(1.0, Convert.ToDouble(SQLite.ExecuteQuery("SELECT progress FROM unlockables WHERE id = 4", true)[0]["progress"]));
		}

		[Fact]
		public void TheTimedStageShowsItsStartingNightFromItsStart()
		{
			Play(2);
			Assert.Contains("time Night light 0.4 decor Moon(Clone)", Do("field"));
		}

		[Fact]
		public void NightfallDimsTheStageShowsTheMoonAndEnragesTheZombiesUntilTheDayComes()
		{
			HostRun.Start(root);
			Do("tap BtnPlay");
			Do("wait 4");
			Assert.Contains("time Day light ", Do("field"));
			Fight(s => DayTimeController.Instance.State == DayTimeController.DayState.Night, 1);
			Do("wait 4");
			Assert.Contains("time Night light 0.4 decor Moon(Clone)", Do("field"));
			Fight(s => Zombie.zombies.Count > 0, 1);
			Zombie zombie = Zombie.zombies[0];
			Assert.Equal(zombie.stat.speed * 1.5f, zombie.stat.modified.speed, 3);

			// Paused (the back key mid-fight), the night holds.
			Do("key escape");
			Do("wait 40");
			Assert.Contains("menu: PauseMenu", Do("screen"));
			Do("tap BtnResume");
			Assert.Equal(DayTimeController.DayState.Night, DayTimeController.Instance.State);

			Fight(s => DayTimeController.Instance.State == DayTimeController.DayState.Day, 1);
			Do("wait 4");
			string field = Do("field");
			Assert.Contains("time Day light 1.0", field);
			Assert.DoesNotContain("Moon", field);
			if (zombie.isActiveAndEnabled) Assert.Equal(zombie.stat.speed, zombie.stat.modified.speed, 3);
			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 5");
			Assert.Equal(1.0, Convert.ToDouble(SQLite.ExecuteQuery("SELECT progress FROM unlockables WHERE id = 5", true)[0]["progress"]));
		}

		[Fact]
		public void AGooPoolHoldsTheHeroUntilThePlayerTapsTheScreensHalvesInTurn()
		{
			Play(2);
			Match pool = Match.Empty;
			for (int i = 0; i < 40 && !(pool = Regex.Match(Do("field"), @"pickup GooPool\(Clone\) x=(\S+)")).Success; i++)
				Do(HostRun.Strike.Replace("repeat 4", "repeat 1"));
			Assert.True(pool.Success);
			Transform hero = GameController.Instance.player.transform;
			string side = float.Parse(pool.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) > hero.position.x ? "RightBtn" : "LeftBtn";
			Do("press " + side);
			for (int i = 0; i < 40 && hero.GetComponent<Rootable>() == null; i++) Do("wait 0.1");
			Do("release " + side);
			Assert.Contains("GooQTE(Clone)/Label: Tap left and right!", Do("screen"));

			// Held: the buttons don't move the hero, and taps on one half (twice on the left) count once.
			float x = hero.position.x;
			Do("press LeftBtn");
			Do("wait 0.5");
			Do("release LeftBtn");
			Assert.Equal(x, hero.position.x, 1);
			Do("tap TapArea 100 300");
			Do("tap TapArea 100 300");
			for (int i = 0; i < 4; i++) Do("tap TapArea " + (i % 2 == 0 ? "1100" : "100") + " 300");
			Assert.NotNull(hero.GetComponent<Rootable>());
			Do("tap TapArea 1100 300");
			Assert.Null(hero.GetComponent<Rootable>());
			Assert.DoesNotContain("GooQTE", Do("screen"));
			Do("press LeftBtn");
			Do("wait 0.5");
			Do("release LeftBtn");
			Assert.True(hero.position.x < x - 0.5f);
		}

		[Fact]
		public void TheChargerSnortsThenChargesFromWallToWallAndTheGoldenZombieFleesTheHero()
		{
			HostRun.Start(root);
			Do("tap BtnPlay");
			Do("wait 4");
			// The golden zombie comes with one wave in twenty; here with each.
			BasicZombieSpawner.goldenChance = 100;
			bool warned = false, fled = false;
			float least = 0f, most = 0f;
			for (int i = 0; i < 40 && !(warned && least < -7f && most > 7f && fled); i++)
			{
				warned |= Do("screen").Contains("ZombieWarning(Clone)/Label: !");
				foreach (Match m in Regex.Matches(Do("field"), @"zombie ZombieCharger\(Clone\) x=(\S+) y=0.0 hp=\d+ (walk|idle)"))
				{
					float x = float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
					least = Mathf.Min(least, x);
					most = Mathf.Max(most, x);
				}
				foreach (Zombie z in Zombie.zombies)
					if (z.data.id == 4 && z.ready && !z.target.IsDead)
						fled |= Mathf.Abs(z.GetPosition().x - GameController.Instance.player.transform.position.x) < 3f && z.motion.velocity.x * (z.GetPosition().x - GameController.Instance.player.transform.position.x) > 0f;
				Do(HostRun.Strike.Replace("repeat 4", "repeat 1"));
			}
			Assert.True(warned);
			Assert.InRange(least, -9f, -7f);
			Assert.InRange(most, 7f, 9f);
			Assert.True(fled);
		}

		[Fact]
		public void TheHarpyPerchesAboveTheHeroThenAfterItsWarningSwoopsOnHim()
		{
			Play(2);
			float high = 0f, low = 10f;
			bool warned = false;
			for (int i = 0; i < 30 && !(high >= 3.5f && low < 0.5f && warned); i++)
			{
				warned |= Do("screen").Contains("ZombieWarning(Clone)/Label: !");
				foreach (Match m in Regex.Matches(Do("field"), @"zombie ZombieHarpy\(Clone\) x=\S+ y=(\S+)"))
				{
					float y = float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
					high = Mathf.Max(high, y);
					low = Mathf.Min(low, y);
				}
				Do(HostRun.Strike.Replace("repeat 4", "repeat 1"));
			}
			Assert.True(high >= 3.5f);
			Assert.True(low < 0.5f);
			Assert.True(warned);
		}

		[Fact]
		public void TheEndlessRunsLaterWavesBringTheRiserTheDryadWithItsVinesAndTheShieldedKnightWhoAllDieToTheHero()
		{
			HostRun.Start(root);
			Do("tap BtnPlay");
			Do("wait 4");
			// The knight, the dryad and the riser come from the twelfth wave on; the run's waves so far are drawn here.
			WaveList waves = Resources.Load<WaveList>("WavesEndless");
			for (int i = 0; i < 12; i++) waves.GetWave();
			bool sunk = false, rose = false, thrust = false, hardened = false, pulled = false, blocked = false;
			var dead = new System.Collections.Generic.HashSet<int>();
			for (int i = 0; i < 300 && !(rose && thrust && hardened && pulled && blocked && dead.Contains(6) && dead.Contains(8)); i++)
			{
				foreach (Zombie z in Zombie.zombies.ToArray())
				{
					if (z.data.id < 6) continue;
					if (z.target.IsDead) dead.Add(z.data.id);
					sunk |= z.data.id == 8 && z.GetComponent<GroundRiser>().buried;
					rose |= sunk && z.data.id == 8 && z.ready;
					if (z.data.id == 6 && z.ready && !z.target.IsDead && !z.CheckAnimation("pull_sword"))
					{
						// The shield blocks a blow while the sword isn't being pulled: no damage.
						float hp = z.target.health;
						blocked |= !z.target.Hurt(5f, (Vector2)z.GetPosition() + Vector2.right) && z.target.health == hp;
					}
					pulled |= z.data.id == 6 && z.CheckAnimation("pull_sword");
				}
				foreach (Vine vine in UnityEngine.Object.FindObjectsOfType<Vine>())
				{
					thrust |= vine.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("up");
					hardened |= vine.wall.activeSelf;
				}
				// Half a round of strikes a step: the riser is in the ground for a second.
				string side = i % 2 == 0 ? "LeftBtn" : "RightBtn";
				Do("repeat 1 press " + side + "; release " + side + "; tap AttackBtn; wait 0.3");
			}
			Assert.True(rose && thrust && hardened && pulled && blocked, $"{rose} {thrust} {hardened} {pulled} {blocked}");
			Assert.Contains(6, dead);
			Assert.Contains(8, dead);
			// The dryad comes up at either end of the stage: the hero walks up to it.
			Zombie dryad = Zombie.zombies.Find(z => z.data.id == 7 && !z.target.IsDead);
			if (!dead.Contains(7)) FightBoss(s => dryad.target.IsDead, "ZombieDryad");
		}
	}
}
