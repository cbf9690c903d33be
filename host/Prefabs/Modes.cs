/*
 * Builds the villager prefab and the Defend and endless wave lists, then registers a builder for
 * the endless scene. EndlessScene runs StageScene first, so the "StageDisplay" and "MovingStage"
 * objects it finds by name exist. It copies most tuning values from StageGenerator.Instance, so
 * endless play shares the stage settings. It then assembles the game controller, a script object
 * with day and night, combo and drops, the spawned crystal the stage follows, the boss spawner and
 * the fever manager's coin rain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// What the other modes load by name: the Defend stage's villager and its wave lists; and the EndlessScene, which holds its own game (StageGenerator builds only MainScene's).
	public static partial class Boot
	{
		static void BuildModes()
		{
			// Win and lost take the place of the hero's attack state, and no spec has a '>', so no
			// state leaves on its own.
			RuntimeAnimatorController villager = Controller("Villager", "idle 1 loop", "walk 1 loop", "dead 1", "win 1 loop", "lost 1 loop");
			GameObject go = Build.Resource("Villager");
			go.layer = PlayerLayer;
			go.transform.position = new Vector3(2f, 0.1f, 0f);
			// The villager gets damage 0 and speed 1 through Body, as a plain DefaultBehavior with
			// an ordinary Targetable.
			Body<DefaultBehavior, Targetable>(go, villager, 100f, 0f, 1f).characterType = CharacterType.Human;
			VillagerControl control = go.AddComponent<VillagerControl>();
			control.reactionTime = 1f;
			// Its x range of −4 to 4 contains its start at x 2.
			control.xMin = -4f;
			control.xMax = 4f;
			control.screams = new[] { Build.Clip("Scream") };
			control.screamThreshold = 2f;
			control.yay = Build.Clip("Yay");

			Waves("WavesDefend", "0:0", "0:0,1:2", "0:0,0:0");
			Waves("WavesDefendFinal", "0:1,0:1,1:2");
			Waves("WavesEndless", "0:0", "0:0,1:2", "0:1,0:0,1:2", "8:9,6:7,7:8");
			// Index 3 is the fourth wave, "8:9,6:7,7:8", and it is the only one given a min.
			Load<WaveList>("WavesEndless").waveDatas[3].min = 12;
			Application.RegisterScene("EndlessScene", EndlessScene);
		}

		// The stage scene with what the Unity scene holds for endless mode: its game, the day/combo/drop script, the crystal, the boss spawner and the fever.
		static void EndlessScene()
		{
			StageScene();
			StageGenerator sg = StageGenerator.Instance;
			GameObject gc = new GameObject("GameController");
			EndlessMode game = gc.AddComponent<EndlessMode>();
			game.crystalValues = new[] { 15 };
			game.bossIDs = new[] { 3 };
			game.spawnSound = Load<AudioClip>(sg.playerSpawnSound);
			game.spawnEffect = Load<GameObject>(sg.playerSpawnEffect);
			game.followDelay = sg.followDelay;
			game.freeReviveChance = sg.freeReviveChance;
			game.reviveDuration = sg.reviveDuration;
			game.warningDuration = sg.warningDuration;
			game.warning = Load<GameObject>(sg.warning);
			game.warningSound = Load<AudioClip>(sg.warningSound);
			game.winDialog = Load<GameObject>("WinDialog");
			game.loseDialog = Load<GameObject>("LoseDialog");
			game.winJingle = Load<AudioClip>("WinJingle");
			game.loseJingle = Load<AudioClip>("LoseJingle");
			Pausable p = gc.AddComponent<Pausable>();
			p.skipCollider = p.skipRenderer = true;

			GameObject.Find("StageDisplay").GetComponent<StageDisplayManager>().stages = new[] { Load<StageDisplayData>("Forest") };

			GameObject script = new GameObject("Script");
			DayTimeController day = script.AddComponent<DayTimeController>();
			day.dayDuration = 60f;
			day.nightDuration = 30f;
			day.transitionTime = 3f;
			day.daySound = Load<AudioClip>(sg.daySound);
			day.nightSound = Load<AudioClip>(sg.nightSound);
			ComboManager combo = script.AddComponent<ComboManager>();
			combo.baseDecay = sg.baseDecay;
			combo.decayRate = sg.decayRate;
			DropManager drops = script.AddComponent<DropManager>();
			drops.delay = 0.5f;
			// Zombie ids 0 and 1 share DropZombie, and sg.goldyId maps to the goldy table. The
			// initializer calls Add, so a goldyId of 0 or 1 would throw a duplicate-key
			// ArgumentException.
			drops.dropTable = new Dictionary<int, DropData> { { 0, Load<DropData>("DropZombie") }, { 1, Load<DropData>("DropZombie") }, { sg.goldyId, Load<DropData>(sg.goldyDrop) } };
			drops.genericDrops = new List<DropData>();
			script.AddComponent<Pausable>();

			// The crystal is spawned before the stage and the spawner reference it. MovingStage
			// follows it on the y axis, 1 below.
			GameObject crystal = Load<GameObject>(sg.crystal).Spawn();
			Follow stage = GameObject.Find("MovingStage").GetComponent<Follow>();
			stage.target = crystal;
			stage.yAxis = true;
			stage.offset = new Vector2(0f, -1f);

			GameObject s = new GameObject("spawner");
			s.tag = "FollowPlayer";
			Follow follow = s.AddComponent<Follow>();
			follow.xAxis = sg.xAxis;
			follow.threshold = sg.threshold;
			follow.min = sg.min;
			follow.max = sg.max;
			BossZombieSpawner spawner = s.AddComponent<BossZombieSpawner>();
			spawner.crystalObject = crystal.GetComponent<Animator>();
			// Find returns null when sprite/crystal is missing, and GetComponent on it would then
			// throw.
			spawner.crystalRenderer = crystal.transform.Find("sprite").Find("crystal").GetComponent<SpriteRenderer>();
			spawner.crystalCrackAfter = sg.crystalCrackDelay;
			spawner.crystalExplodeEffect = Load<GameObject>(sg.crystalExplode);
			spawner.spawnInterval = sg.spawnInterval;
			spawner.spawnDelay = sg.spawnDelay;
			spawner.spawnVariance = sg.spawnVariance;
			spawner.zapSource = crystal.transform;
			spawner.zapEffect = Load<GameObject>(sg.zapEffect);
			spawner.zapSize = sg.zapSize;
			spawner.minZombies = 2;
			spawner.maxZombies = 6;
			spawner.waveInterval = 8f;
			spawner.spawnTable = Load<WaveList>("WavesEndless");
			spawner.rageWaveMultiplier = sg.rageWaveMultiplier;
			RandomPositionDecorator position = s.AddComponent<RandomPositionDecorator>();
			position.xMin = -8f;
			position.xMax = 8f;
			// The zombies' growth, which the Lich King's own spawner copies: the stage rows' plain one (health, damage and speed at 1).
			System.Func<TweenData> flat = () => new TweenData { type = DaikonForge.Tween.EasingType.Linear, duration = 60f, start = 1f, end = 1f };
			s.AddComponent<ZombieDecorator>().growth = new ZombieGrowth { healthData = flat(), damageData = flat(), speedData = flat() };
			FleetingZombieChecker fleeting = s.AddComponent<FleetingZombieChecker>();
			fleeting.xMin = sg.stageXMin;
			fleeting.xMax = sg.stageXMax;
			Pausable sp = s.AddComponent<Pausable>();
			sp.skipCollider = sp.skipRenderer = true;

			// The coin rain is spawned first so the fever manager gets a live reference to it.
			CoinParticle rain = Load<GameObject>(sg.coinRain).Spawn().GetComponent<CoinParticle>();
			Load<GameObject>(sg.feverManager).Spawn().GetComponent<FeverManager>().coinRain = rain;
		}
	}
}
