/*
 * Builds heroes, zombies, weapons, spawners and game modes from bare components with no scene,
 * then drives time through Engine.Step and Engine.Run. The tests check damage, knockback, dodges,
 * life on hit, stun merging, buffs and the way each game mode ends. Actor, Weapon, Hero and Game
 * put the objects together. Begin and Wire use reflection to reach non-public members: Begin calls
 * the start of play, and Wire hooks the player's death into the game.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FightTests
	{
		/// <summary>
		/// Runs before every test. Time.timeScale goes back to 1 so the seconds passed to
		/// Engine.Run count in full.
		/// </summary>
		public FightTests()
		{
			Engine.Reset();
			Time.timeScale = 1f;
		}

		/// <summary>
		/// Gravity is off so bodies stay where they are placed. Force 10 gives hits a knockback.
		/// Motion and Targetable are added after the behavior, on the same object.
		/// </summary>
		static T Actor<T>(string name, float health, float damage = 0f, float resistance = 0f, float dodge = 0f) where T : DefaultBehavior
		{
			GameObject go = new GameObject(name);
			go.AddComponent<Rigidbody2D>().gravityScale = 0f;
			T behavior = go.AddComponent<T>();
			behavior.stat.health = health;
			behavior.stat.damage = damage;
			behavior.stat.force = 10f;
			behavior.stat.critDamage = 1f;
			behavior.stat.resistance = resistance;
			behavior.stat.dodge = dodge;
			go.AddComponent<Motion>();
			go.AddComponent<Targetable>();
			return behavior;
		}

		/// <summary>
		/// With variance and force variance at zero, damage and knockback are fixed, so exact
		/// values such as 95 can be asserted.
		/// </summary>
		static BasicWeapon Weapon(DefaultBehavior behavior)
		{
			BasicWeapon weapon = behavior.gameObject.AddComponent<BasicWeapon>();
			weapon.variance = 0f;
			weapon.forceVariance = 0f;
			return weapon;
		}

		[Fact]
		public void AWeaponHitTakesDamageLessResistanceAndThrowsTheTargetAway()
		{
			BasicWeapon weapon = Weapon(Actor<DefaultBehavior>("Hero", 100f, 10f));
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 100f, resistance: 0.5f);
			zombie.transform.position = new Vector3(1f, 0f, 0f);

			// The hero sits at the origin and the zombie at x = 1. The hit does 10 damage, and
			// resistance 0.5 halves it to 5, so health goes 100 → 95. The zombie is thrown toward
			// +x.
			Assert.True(weapon.ApplyDamage(zombie.gameObject, zombie.transform.position));

			Assert.Equal(95f, zombie.target.CurrentHealth);
			Assert.True(zombie.motion.velocity.x > 0f);
		}

		[Fact]
		public void ADodgedHitLandsNothing()
		{
			BasicWeapon weapon = Weapon(Actor<DefaultBehavior>("Hero", 100f, 10f));
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 100f, dodge: 1f);

			// A dodge of 1 dodges every hit: ApplyDamage returns false, and both health and
			// velocity stay as they were.
			Assert.False(weapon.ApplyDamage(zombie.gameObject, zombie.transform.position));

			Assert.Equal(100f, zombie.target.CurrentHealth);
			Assert.Equal(Vector2.zero, zombie.motion.velocity);
		}

		[Fact]
		public void AThrownBodyWithItsMotionOffComesToRestOnTheFloor()
		{
			// As the Lich King lies fake-dead: its Motion off, a blow still throws it.
			BasicWeapon weapon = Weapon(Actor<DefaultBehavior>("Hero", 100f, 10f));
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 100f);
			// Gravity is on and Motion is off. The floor is 40 wide with its top at y = 0. The
			// zombie's default 1-unit box, centred at y = 0.5, rests on that top, so y = 0.5 is
			// where it must settle once thrown.
			zombie.motion.body.gravityScale = 1f;
			zombie.motion.enabled = false;
			zombie.gameObject.AddComponent<BoxCollider2D>();
			zombie.transform.position = new Vector3(1f, 0.5f, 0f);
			GameObject floor = new GameObject("Floor");
			floor.AddComponent<BoxCollider2D>().size = new Vector2(40f, 1f);
			floor.transform.position = new Vector3(0f, -0.5f, 0f);

			Assert.True(weapon.ApplyDamage(zombie.gameObject, zombie.transform.position));
			Engine.Run(5f);

			Assert.Equal(Vector2.zero, zombie.motion.velocity);
			Assert.InRange(zombie.transform.position.x, 2f, 20f);
			Assert.Equal(0.5f, zombie.transform.position.y, 2);
		}

		[Fact]
		public void LifeOnHitHealsTheAttackerUpToItsMaximum()
		{
			DefaultBehavior hero = Actor<DefaultBehavior>("Hero", 100f, 10f);
			BasicWeapon weapon = Weapon(hero);
			hero.gameObject.AddComponent<LifeOnHit>().amount = 30f;
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 1000f);
			// The hero's health is lowered to 50 only after one step, once its components have
			// started.
			Engine.Step();
			hero.target.health = 50f;

			weapon.ApplyDamage(zombie.gameObject, zombie.transform.position);
			// 50 + 30 = 80. The second hit's 80 + 30 is capped at the maximum of 100.
			Assert.Equal(80f, hero.target.CurrentHealth);
			weapon.ApplyDamage(zombie.gameObject, zombie.transform.position);
			Assert.Equal(100f, hero.target.CurrentHealth);
		}

		[Fact]
		public void AStunOnAStunnedTargetLastsAsLongAsTheLongerOfTheTwo()
		{
			DefaultBehavior hero = Actor<DefaultBehavior>("Hero", 100f, 10f);
			BasicWeapon weapon = Weapon(hero);
			StunOnHit stunOnHit = hero.gameObject.AddComponent<StunOnHit>();
			stunOnHit.chance = 100;
			stunOnHit.duration = 1f;
			stunOnHit.effect = new GameObject("StunEffect");
			DefaultBehavior zombie = Actor<DefaultBehavior>("Zombie", 1000f);
			Engine.Step();

			// First a 1 s stun. One step later comes a 3 s stun. After 2 s more only one Stun
			// component is left, and it is the longer stun, because the 1 s one would already have
			// ended. By 3.5 s it is gone.
			weapon.ApplyDamage(zombie.gameObject, zombie.transform.position);
			Engine.Step();
			stunOnHit.duration = 3f;
			weapon.ApplyDamage(zombie.gameObject, zombie.transform.position);
			Engine.Run(2f);
			Assert.Single(zombie.GetComponents<Stun>());
			Engine.Run(1.5f);
			Assert.Empty(zombie.GetComponents<Stun>());
		}

		[Fact]
		public void ABuffRaisesAStatForItsDurationThenRestoresIt()
		{
			DefaultBehavior hero = Actor<DefaultBehavior>("Hero", 100f, 10f);
			Buff buff = hero.gameObject.AddComponent<Buff>();
			buff.duration = 1f;
			// Damage is multiplied by 2: after one step 10 becomes 20. After 1.2 s, past the 1 s
			// duration, it is back to 10.
			buff.modifier = new StatModifier { amount = 2f, stat = StatModifier.Stat.Damage, func = StatModifier.Func.Mul };

			Engine.Step();
			Assert.Equal(20f, hero.stat.modified.damage);
			Engine.Run(1.2f);
			Assert.Equal(10f, hero.stat.modified.damage);
		}
	
		/// <summary>
		/// Tagged Player, with PlayerTarget in place of the plain Targetable.
		/// </summary>
		static PlayerBehavior Hero()
		{
			GameObject go = new GameObject("Hero");
			go.tag = "Player";
			go.AddComponent<Rigidbody2D>().gravityScale = 0f;
			PlayerBehavior hero = go.AddComponent<PlayerBehavior>();
			hero.stat.health = 100f;
			go.AddComponent<Motion>();
			go.AddComponent<PlayerTarget>();
			return hero;
		}

		/// <summary>
		/// A list with one default wave that only has canDuplicate set. It serves both as a spawn
		/// table and as a final wave.
		/// </summary>
		static WaveList EmptyWaves()
		{
			WaveList waves = ScriptableObject.CreateInstance<WaveList>();
			waves.waveDatas = new[] { new WaveDataContainer { waveData = new WaveData { canDuplicate = true } } };
			return waves;
		}

		static T Game<T>() where T : BasicGame
		{
			return Game<T, BasicZombieSpawner>();
		}

		/// <summary>
		/// The application object is left inactive and set as ApplicationController.Instance
		/// through reflection. The static zombie list is cleared and golden zombies are turned off.
		/// Short spawn and wave intervals let waves pass within a second of Engine.Run.
		/// </summary>
		static T Game<T, S>() where T : BasicGame where S : BasicZombieSpawner
		{
			// What a game's end reaches beside the stage, as the game's start leaves it: the application (in a menu) and the missions.
			GameObject app = new GameObject("Application");
			app.SetActive(false);
			typeof(ApplicationController).GetProperty("Instance").SetValue(null, app.AddComponent<ApplicationController>());
			new GameObject("MissionManager").AddComponent<MissionManager>();
			Zombie.zombies.Clear();
			BasicZombieSpawner.goldenChance = 0;
			S spawner = new GameObject("spawner").AddComponent<S>();
			spawner.spawnTable = EmptyWaves();
			spawner.spawnInterval = 0.1f;
			spawner.waveInterval = 0.2f;
			spawner.minZombies = 1;
			spawner.maxZombies = 5;
			T game = new GameObject("GameController").AddComponent<T>();
			game.player = Hero().gameObject;
			return game;
		}

		/// <summary>
		/// The state is set to Run before the non-public OnStartGame is called through reflection.
		/// </summary>
		static void Begin(BasicGame game)
		{
			game.state = GameController.GameState.Run;
			typeof(BasicGame).GetMethod("OnStartGame", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(game, null);
		}

		[Fact]
		public void NormalModeWinsWhenTheFinalWaveAfterTheLastWaveIsClearedWithThePlayerAlive()
		{
			NormalMode game = Game<NormalMode>();
			game.maxWaveCount = 2;
			game.finalWave = EmptyWaves();
			int finalWaves = 0, ends = 0;
			game.onFinalWave += () => finalWaves++;
			game.onGameEnd += () => ends++;
			Begin(game);

			// With 0.1 s and 0.2 s intervals, the first wave is up after 0.1 s. After 1.1 s in
			// all, both waves are done: the final wave has fired once and the game has ended once,
			// in a win.
			Engine.Run(0.1f);
			Assert.Equal("1/2 waves", game.completionString);
			Assert.Equal(0, finalWaves);
			Engine.Run(1f);

			Assert.Equal("2/2 waves", game.completionString);
			Assert.Equal(1, finalWaves);
			Assert.True(game.isWin);
			Assert.Equal(GameController.GameState.GameOver, game.state);
			Assert.Equal(1, ends);
		}

		[Fact]
		public void NormalModeDoesNotWinWhileThePlayerIsDead()
		{
			NormalMode game = Game<NormalMode>();
			game.maxWaveCount = 1;
			game.finalWave = EmptyWaves();
			// The player is marked dead before the start. The final wave is still reached, but
			// there is no win and the state stays Run.
			game.player.GetComponent<PlayerTarget>().isDead = true;
			Begin(game);

			Engine.Run(1f);

			Assert.True(game.isFinalWave);
			Assert.False(game.isWin);
			Assert.Equal(GameController.GameState.Run, game.state);
		}

		[Fact]
		public void TimedAttackModeWinsWhenItsClockRunsOut()
		{
			TimedAttackMode game = Game<TimedAttackMode>();
			game.duration = 2f;
			Begin(game);

			// With 2 s on the clock, 1.5 s are left and read as "0m 1s". At 2.2 s in all the clock
			// has run out and the game is won.
			Engine.Run(0.5f);
			Assert.Equal("0m 1s", game.completionString);
			Assert.False(game.isWin);
			Engine.Run(1.7f);

			Assert.True(game.isWin);
			Assert.Equal(GameController.GameState.GameOver, game.state);
		}

		[Fact]
		public void BossModeCallsOneFinalWaveForAFullCrystalAndShieldsThePlayerOnceTheBossDies()
		{
			BossMode game = Game<BossMode, BossZombieSpawner>();
			new GameObject("Fever", typeof(Pausable), typeof(FeverManager));
			int finalWaves = 0;
			game.onFinalWave += () => finalWaves++;
			Begin(game);
			// An empty crystal worth 0 counts as full, so the final wave fires once within 0.5 s
			// and shows "0/0 souls".
			Engine.Run(0.5f);
			Assert.Equal(1, finalWaves);
			Assert.Equal("0/0 souls", game.completionString);

			Zombie boss = new GameObject("Boss", typeof(Rigidbody2D)).AddComponent<Zombie>();
			boss.stat.health = 50f;
			boss.gameObject.AddComponent<Motion>();
			boss.gameObject.AddComponent<Targetable>();
			boss.characterType = CharacterType.Boss;
			// A boss with 50 health is hurt for 100 by the player's behavior. After one step it is
			// dead, the game can no longer be paused, and a 30-point hit leaves the hero at 100.
			boss.target.Hurt(100f, Vector2.zero, game.player.GetComponent<DefaultBehavior>());
			Engine.Step();

			Assert.True(boss.target.IsDead);
			Assert.False(game.isPausable);
			PlayerTarget hero = game.player.GetComponent<PlayerTarget>();
			hero.Hurt(30f, Vector2.zero);
			Assert.Equal(100f, hero.CurrentHealth);
		}
	
		[Fact]
		public void AKillingBlowReachesTheScoreGiverAndTheBodyLeavesTheZombieList()
		{
			// The data paths point into a new temp folder before Load, so the saved data starts
			// empty. The folder is deleted at the end.
			string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fight-" + System.Guid.NewGuid().ToString("N"));
			Application.SetDataPaths(System.IO.Path.Combine(root, "persistent"), System.IO.Path.Combine(root, "streaming"));
			PlayerDataManager.Instance.Load();
			new GameObject("Script", typeof(ComboManager));
			new GameObject("Record").AddComponent<RecordMonitor>().ResetRecord(0);
			BasicWeapon weapon = Weapon(Actor<DefaultBehavior>("Hero", 100f, 60f));
			// The list is cleared first, so the Contains check sees only this zombie, added to the
			// list when its component was created.
			Zombie.zombies.Clear();
			Zombie zombie = Actor<Zombie>("Zombie", 50f);
			ScoreGiver giver = zombie.gameObject.AddComponent<ScoreGiver>();
			giver.onDead = true;
			giver.score = 7;
			Assert.Contains(zombie, Zombie.zombies);

			// 60 damage against 50 health kills the zombie, and its ScoreGiver puts 7 into
			// RecordMonitor.score. A second hit on the body returns false. After 1.2 s the body is
			// gone from Zombie.zombies.
			weapon.ApplyDamage(zombie.gameObject, zombie.transform.position);
			Engine.Step();

			Assert.True(zombie.target.IsDead);
			Assert.Equal(7, RecordMonitor.score);
			Assert.False(weapon.ApplyDamage(zombie.gameObject, zombie.transform.position));
			Engine.Run(1.2f);
			Assert.DoesNotContain(zombie, Zombie.zombies);
			System.IO.Directory.Delete(root, true);
		}
	
		/// <summary>
		/// Binds the game's non-public OnPlayerDeath method, found by name, to the player's
		/// OnPlayerDeath event. Game does not do this itself.
		/// </summary>
		static void Wire(BasicGame game)
		{
			game.player.GetComponent<PlayerBehavior>().OnPlayerDeath += (System.Action)System.Delegate.CreateDelegate(typeof(System.Action), game, "OnPlayerDeath");
		}

		[Fact]
		public void TimedAttackModeCountsThePlayersDeathAsAWin()
		{
			TimedAttackMode game = Game<TimedAttackMode>();
			game.duration = 60f;
			new GameObject("Script", typeof(ComboManager), typeof(Audio2D));
			Begin(game);
			Wire(game);

			// 500 damage kills the player at once. One step later the timed game has ended in a
			// win with 59 s still left.
			game.player.GetComponent<PlayerTarget>().Hurt(500f, Vector2.zero);
			Engine.Step();

			Assert.True(game.isWin);
			Assert.Equal(GameController.GameState.GameOver, game.state);
		}

		[Fact]
		public void ADeadPlayerLosesWhenTheReviveTimeRunsOut()
		{
			NormalMode game = Game<NormalMode>();
			game.maxWaveCount = 5;
			game.reviveDuration = 1f;
			Begin(game);
			Wire(game);

			// With a 1 s revive window, at 0.5 s the game is Dead with revive time left. At 1.2 s
			// it is over, with no win.
			game.player.GetComponent<PlayerTarget>().Hurt(500f, Vector2.zero);
			Engine.Run(0.5f);
			Assert.Equal(GameController.GameState.Dead, game.state);
			Assert.True(((RevivableGame)game).reviveTime > 0f);
			Engine.Run(0.7f);

			Assert.False(game.isWin);
			Assert.Equal(GameController.GameState.GameOver, game.state);
		}

		static GameObject Villager()
		{
			// Each villager starts at 10 health; the game's npcHealth of 40 is what the assertion
			// below expects.
			GameObject go = Prefab.Create("Villager");
			go.AddComponent<Rigidbody2D>().gravityScale = 0f;
			go.AddComponent<DefaultBehavior>().stat.health = 10f;
			go.AddComponent<Motion>();
			go.AddComponent<Targetable>();
			return go;
		}

		[Fact]
		public void DefendModeGivesItsVillagersTheStagesHealthAndWinsWhileOneOfThemLives()
		{
			DefendMode game = Game<DefendMode>();
			game.maxWaveCount = 1;
			game.finalWave = EmptyWaves();
			game.npcs = new[] { Villager(), Villager() };
			game.npcHealth = 40f;
			Begin(game);
			Engine.Step();
			// Only the objects whose names start with "Villager" are counted, and two are
			// expected.
			Targetable[] villagers = System.Array.FindAll(Object.FindObjectsOfType<Targetable>(), t => t.name.StartsWith("Villager"));
			Assert.Equal(2, villagers.Length);
			Assert.All(villagers, v => Assert.Equal(40f, v.CurrentHealth));

			// One villager dies. With the other alive, the single wave and its final wave end in a
			// win within 1 s.
			villagers[0].Hurt(100f, Vector2.zero);
			Engine.Run(1f);

			Assert.True(villagers[0].IsDead);
			Assert.True(game.isWin);
			Assert.Equal(GameController.GameState.GameOver, game.state);
		}

		[Fact]
		public void EachEndlessFallSavesTheLevelLeftAsTheBestStageNeverLowerThenShowsTheNextNewStageWithItsCrystal()
		{
			string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "endless-" + System.Guid.NewGuid().ToString("N"));
			Application.SetDataPaths(System.IO.Path.Combine(root, "persistent"), System.IO.Path.Combine(root, "streaming"));
			// The best endless stage saved so far starts at 1.
			SecurePrefs.SetInt("maxEndlessStage", 1);
			EndlessMode game = Game<EndlessMode, BossZombieSpawner>();
			game.crystalValues = new[] { 10, 20, 30, 40 };
			game.bossIDs = new[] { 3, 3, 3, 3 };
			StageDisplayManager display = new GameObject("StageDisplay").AddComponent<StageDisplayManager>();
			display.sky = display.background = display.farMid = display.nearMid = display.floor = display.foreground = display.gameObject.AddComponent<SpriteRenderer>();
			display.stages = new StageDisplayData[4];
			for (int i = 0; i < display.stages.Length; i++) display.stages[i] = ScriptableObject.CreateInstance<StageDisplayData>();
			FeverManager fever = new GameObject("Fever", typeof(Pausable), typeof(FeverManager)).GetComponent<FeverManager>();
			Engine.Step();
			Begin(game);
			// Calls the FeverManager's non-public _onFall callback with 0, the path a fall after a
			// fever takes.
			System.Action fall = () => ((System.Action<float>)typeof(FeverManager).GetField("_onFall", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(fever))(0f);
			BossZombieSpawner spawner = (BossZombieSpawner)BasicZombieSpawner.Instance;

			// First fall: the saved best stays 1, though the stage shown is at most 1. Second
			// fall: stage 2, whose crystal is crystalValues[2] = 30. Third fall: level 3, best 2,
			// stage 3, crystal crystalValues[3] = 40.
			fall();
			Assert.Equal(1, (int)SecurePrefs.GetInt("maxEndlessStage", 0));
			Assert.True(display.currentStageId <= 1);
			fall();
			Assert.Equal(2, display.currentStageId);
			Assert.Equal(30, spawner.bossCrystalValue);
			fall();

			Assert.Equal(3, game.levelCounter);
			Assert.Equal(2, (int)SecurePrefs.GetInt("maxEndlessStage", 0));
			Assert.Equal(3, display.currentStageId);
			Assert.Equal(40, spawner.bossCrystalValue);
			Assert.Equal("0/40 souls", game.completionString);

			// With a saved best of 40, five more falls keep the stage shown within the four
			// display stages, 0 to 3.
			SecurePrefs.SetInt("maxEndlessStage", 40);
			for (int i = 0; i < 5; i++) fall();
			Assert.InRange(display.currentStageId, 0, 3);
			System.IO.Directory.Delete(root, true);
		}
	}
}
