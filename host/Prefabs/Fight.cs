/*
 * Builds the fight's assets in code and saves them under resource paths: animation controllers
 * from short text specs, skins over them, hero, zombie, projectile and pick-up prefabs, drop
 * tables and wave lists. BuildFight is the entry point. It saves the sounds and effects, then runs
 * BuildHeroes, BuildZombies and BuildBoss. Every character goes through Body, which fixes the
 * collider, stats and ground checker, and helpers such as Weapon, Skill and Projectile then add
 * parts with shared defaults that callers override afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// What a stage loads by name: the heroes (Hoplite, Archer, Oracle) and their skins, the zombies and theirs, wave lists, drops, pick-ups, effects and sounds.
	public static partial class Boot
	{
		/// <summary>
		/// These are layer numbers, used both for gameObject.layer and, shifted as 1 &lt;&lt;
		/// layer, for filter masks: 1 &lt;&lt; TerrainLayer is 512.
		/// </summary>
		const int ZombieLayer = 0, PlayerLayer = 8, TerrainLayer = 9, PickUpLayer = 1;

		static T Load<T>(string path) where T : Object { return Resources.Load<T>(path); }

		// A clip: "name length [loop] [Event@time...]".
		static AnimationClip AnimClip(string spec)
		{
			// Tokens must be separated by single spaces. A doubled space yields an empty token,
			// which is neither "loop" nor ">", so Split('@') returns one element and e[1] throws.
			string[] p = spec.Split(' ');
			AnimationClip clip = new AnimationClip { name = p[0], length = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) };
			List<AnimationEvent> events = new List<AnimationEvent>();
			for (int i = 2; i < p.Length; i++)
			{
				if (p[i] == "loop") { clip.isLooping = true; continue; }
				if (p[i].StartsWith(">")) continue;
				string[] e = p[i].Split('@');
				events.Add(new AnimationEvent { functionName = e[0], time = float.Parse(e[1], System.Globalization.CultureInfo.InvariantCulture) });
			}
			clip.events = events.ToArray();
			return clip;
		}

		// A controller whose states are clip specs; ">next" leaves for next at the clip's end. The first state is the entry.
		static RuntimeAnimatorController Controller(string name, params string[] states)
		{
			AnimatorControllerLayer layer = new AnimatorControllerLayer();
			foreach (string spec in states)
			{
				AnimatorState state = new AnimatorState { name = spec.Split(' ')[0], motion = AnimClip(spec) };
				// Everything after the first '>' is taken as the destination, so the ">next" token
				// must come last: ">idle" at the end yields "idle". A spec without '>' gets no
				// transition and stays in its state.
				int next = spec.IndexOf('>');
				if (next >= 0) state.transitions.Add(new AnimatorStateTransition { destinationState = spec.Substring(next + 1), hasExitTime = true });
				layer.states.Add(state);
			}
			RuntimeAnimatorController controller = new RuntimeAnimatorController { name = name };
			controller.layers.Add(layer);
			return controller;
		}

		static void Skin(string path, RuntimeAnimatorController controller)
		{
			Build.Asset(path, new AnimatorOverrideController { runtimeAnimatorController = controller });
		}

		/// <summary>
		/// The effect carries a SelfDestruct whose after value defaults to 1. The warning gets 5,
		/// Hades 2 and Zap 0.5.
		/// </summary>
		static GameObject Effect(string path, float after = 1f)
		{
			GameObject effect = Build.Resource(path);
			effect.AddComponent<SelfDestruct>().after = after;
			return effect;
		}

		static Transform Point(GameObject parent, string name, float x, float y)
		{
			Transform t = Prefab.Child(parent, name).transform;
			t.localPosition = new Vector3(x, y, 0f);
			return t;
		}

		// A body standing on the ground: rigidbody, box collider, behaviour, motion, target, the animated "sprite" child and a ground checker.
		static T Body<T, TTarget>(GameObject go, RuntimeAnimatorController controller, float health, float damage, float speed) where T : DefaultBehavior where TTarget : Targetable
		{
			go.AddComponent<Rigidbody2D>();
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			// A 0.8 by 1.6 box raised by half its height puts its bottom edge at local y 0 (0.8 −
			// 1.6 / 2), so the object's origin is at its feet.
			box.size = new Vector2(0.8f, 1.6f);
			box.offset = new Vector2(0f, 0.8f);
			GameObject sprite = Prefab.Child(go, "sprite");
			sprite.AddComponent<SpriteRenderer>().sprite = Build.Sprite(go.name);
			sprite.AddComponent<Animator>().runtimeAnimatorController = controller;
			sprite.AddComponent<SpriteBehaviorInterface>();
			T behavior = go.AddComponent<T>();
			behavior.sprite = sprite.transform;
			behavior.stat.health = health;
			behavior.stat.damage = damage;
			behavior.stat.speed = speed;
			// force and critDamage are shared defaults. BuildZombies lowers force to 2 after
			// calling Body, so that assignment has to stay after the call.
			behavior.stat.force = 4f;
			behavior.stat.critDamage = 1.5f;
			go.AddComponent<Motion>();
			go.AddComponent<TTarget>().invulTime = 0.2f;
			GroundChecker ground = Prefab.Child(go, "ground").AddComponent<GroundChecker>();
			ground.stakeA = Point(ground.gameObject, "stakeA", 0f, 0.05f);
			ground.stakeB = Point(ground.gameObject, "stakeB", 0f, -0.1f);
			// Only the terrain layer counts as ground: 1 << 9 = 512.
			ground.filter = 1 << TerrainLayer;
			return behavior;
		}

		static W Weapon<W>(DefaultBehavior behavior, float reach, float cd) where W : BasicWeapon
		{
			W weapon = behavior.gameObject.AddComponent<W>();
			// Both points sit at height 0.8, the collider's centre, and the end lies reach units
			// ahead, so the Hoplite's 1.6 reach gives an end at x 1.6.
			weapon.start = Point(behavior.gameObject, "start", 0f, 0.8f);
			weapon.end = Point(behavior.gameObject, "end", reach, 0.8f);
			weapon.cd = cd;
			return weapon;
		}

		static void BuildFight()
		{
			// The clip name is the text after the last '/': "Sounds/Zap" gives "Zap", while
			// "WinJingle", with no slash, gives −1 + 1 = 0 and so the whole string.
			foreach (string path in new[] { "Sounds/PlayerSpawn", "Sounds/Warning", "Sounds/Day", "Sounds/Night", "Sounds/Zap", "Sounds/Dirt", "Sounds/ZombieSpawn", "WinJingle", "LoseJingle" })
				Build.Asset(path, Build.Clip(path.Substring(path.LastIndexOf('/') + 1)));
			Effect("Effects/PlayerSpawn");
			Effect("Effects/Zap", 0.5f);
			Build.Label(Effect("Effects/Warning", 5f), "Label", "Final wave!");
			Effect("Effects/ZombieDebris").AddComponent<Rigidbody2D>();
			Effect("Effects/Hades", 2f);

			BuildHeroes();
			BuildZombies();
			BuildBoss();
		}

		// The ground of the stage scenes: the terrain heroes and zombies stand on, and the walls at its ends.
		static partial void FightSceneObjects()
		{
			// The floor is 60 wide and 1 high, with its centre 0.5 below the origin, so its top
			// face lies at y 0, where the feet-origin bodies stand.
			GameObject ground = new GameObject("Ground");
			ground.layer = TerrainLayer;
			BoxCollider2D floor = ground.AddComponent<BoxCollider2D>();
			floor.size = new Vector2(60f, 1f);
			floor.offset = new Vector2(0f, -0.5f);
			// The stage's ends, where a charging zombie bangs and turns (triggers: nothing else stops there).
			foreach (float x in new[] { -9f, 9f })
			{
				GameObject wall = new GameObject("Wall");
				wall.layer = LayerMask.NameToLayer("Wall");
				wall.transform.position = new Vector3(x, 0f, 0f);
				BoxCollider2D side = wall.AddComponent<BoxCollider2D>();
				side.size = new Vector2(0.5f, 10f);
				side.isTrigger = true;
			}
		}

		static void BuildHeroes()
		{
			string[] moves = { "idle 1 loop", "walk 1 loop", "dead 1", "attack 0.4 ConfirmAttack@0.2 >idle", "fever 1 loop" };
			RuntimeAnimatorController hoplite = Controller("Hoplite", moves);
			// The collection initializer copies the five moves and appends skill. The caster
			// controller gets six states, the Hoplite's keeps five, and the moves array itself is
			// unchanged.
			RuntimeAnimatorController caster = Controller("Caster", new List<string>(moves) { "skill 0.6 ConfirmSkill@0.3 >idle" }.ToArray());
			Skin("HopliteAnimator", hoplite); Skin("HopliteBronzeAnimator", hoplite);
			Skin("ArcherAnimator", caster); Skin("ArcherMoonAnimator", caster);
			Skin("OracleAnimator", caster); Skin("OracleSkyAnimator", caster);

			PlayerBehavior leon = Hero("Hoplite", hoplite);
			Weapon<BasicWeapon>(leon, 1.6f, 0.2f).maxHit = 3;
			Skyfall fall = Skill<Skyfall>(leon, 10f);
			fall.flyTo = new Vector3(0f, 5f, 0f);
			fall.flyTime = 0.5f;
			fall.stompSpeed = 15f;
			fall.stompForce = 5f;
			fall.minRatio = 0.5f;
			fall.maxRatio = 1f;

			PlayerBehavior ariadne = Hero("Archer", caster);
			BowWeapon bow = Weapon<BowWeapon>(ariadne, 6f, 0.3f);
			bow.origin = bow.start;
			bow.projectile = Projectile<BasicProjectile>("Arrow", 12f, 0.1f);
			RainOfArrow rain = Skill<RainOfArrow>(ariadne, 10f);
			rain.rainAfter = 0.3f;
			rain.damageAfter = 0.6f;
			rain.rootDuration = 1f;
			rain.arrowEffect = Effect("Effects/ArrowShot");
			rain.arrowRainEffect = Effect("Effects/ArrowRain");
			rain.rootEffect = Effect("Effects/Root");
			rain.minRatio = 0.5f;
			rain.maxRatio = 1f;

			PlayerBehavior zoe = Hero("Oracle", caster);
			FireBallWeapon fire = Weapon<FireBallWeapon>(zoe, 6f, 0.4f);
			fire.startMelee = fire.start;
			fire.endMelee = Point(zoe.gameObject, "endMelee", 1f, 0.8f);
			fire.meleeScale = 1f;
			fire.scale = 1f;
			fire.origin = Point(zoe.gameObject, "origin", 2.5f, 6f);
			ExplodingProjectile ball = Projectile<ExplodingProjectile>("FireBall", 10f, 0.2f);
			ball.radius = 1.5f;
			ball.rimScale = 0.5f;
			fire.projectile = ball;
			MeteorShower meteors = Skill<MeteorShower>(zoe, 5f);
			meteors.damageAfter = 0.6f;
			meteors.interval = 0.2f;
			meteors.height = 6f;
			// The −8 to 8 span lies inside the walls at x −9 and 9.
			meteors.minX = -8f;
			meteors.maxX = 8f;
			// Only the meteor's GameObject is stored, and unlike the fireball no radius or rim
			// scale is set on it here.
			meteors.meteor = Projectile<ExplodingProjectile>("Meteor", 12f, 0.3f).gameObject;
			meteors.minRot = -100f;
			meteors.maxRot = -80f;
			meteors.minRatio = 0.5f;
			meteors.maxRatio = 1f;
			meteors.ambient = meteors.unlit = Color.black;
		}

		static PlayerBehavior Hero(string name, RuntimeAnimatorController controller)
		{
			GameObject go = Build.Resource(name);
			go.tag = "Player";
			go.layer = PlayerLayer;
			go.transform.position = new Vector3(0f, 0.1f, 0f);
			PlayerBehavior hero = Body<PlayerBehavior, PlayerTarget>(go, controller, 100f, 10f, 4f);
			hero.characterType = CharacterType.Human;
			hero.stat.jumpPower = 8f;
			// Mass is set here because the Rigidbody2D exists only after Body has added it.
			go.GetComponent<Rigidbody2D>().mass = 4f;
			hero.targetFilter = 1 << ZombieLayer;
			go.AddComponent<Bouncer>().bounceOn = 0;
			go.AddComponent<FeverObject>().feverObjects = new[] { Build.Marker(go, "FeverTrail") };
			go.AddComponent<EquipRelic>().numberOfEquip = 2;
			Recorder recorder = go.AddComponent<Recorder>();
			recorder.recordDeath = recorder.recordDamage = recorder.recordSkill = recorder.recordTravel = true;
			return hero;
		}

		static S Skill<S>(DefaultBehavior hero, float cooldown) where S : PowerSkill
		{
			S skill = hero.gameObject.AddComponent<S>();
			skill.cooldown = cooldown;
			// Every skill starts with base damage 50 and a cooldown cut of 2. Only the cooldown
			// varies: 10 for the Hoplite and Archer, 5 for the Oracle.
			skill.baseDamage = 50f;
			skill.defaultCooldownCut = 2f;
			return skill;
		}

		static P Projectile<P>(string name, float speed, float radius) where P : BasicProjectile
		{
			GameObject go = Build.Resource("Projectiles/" + name);
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<CircleCollider2D>().radius = radius;
			go.GetComponent<CircleCollider2D>().isTrigger = true;
			go.AddComponent<SelfDestruct>().after = 3f;
			P p = go.AddComponent<P>();
			p.speed = speed;
			// << binds tighter than |, so this is 1 | 512 = 513, meaning zombies and terrain.
			p.filter = 1 << ZombieLayer | 1 << TerrainLayer;
			return p;
		}

		static void BuildZombies()
		{
			RuntimeAnimatorController walker = Controller("Zombie", "idle 1 loop", "walk 1 loop", "dead 1", "attack 0.6 ConfirmAttack@0.4 >idle");
			foreach (string skin in new[] { "ZombieAnimator", "ZombieSoldierAnimator", "ZombieChargerAnimator", "ZombieHarpyAnimator", "LichKingAnimator", "ZombieGoldyAnimator", "ZombieMortarAnimator", "ZombieKnightAnimator", "ZombieDryadAnimator", "ZombieRiserAnimator" })
				Skin(skin, walker);
			foreach (string name in new[] { "Zombie", "ZombieCharger", "ZombieHarpy", "LichKing", "ZombieGoldy", "ZombieMortar", "ZombieKnight", "ZombieDryad", "ZombieRiser" })
			{
				GameObject go = Build.Resource(name);
				go.layer = ZombieLayer;
				// Picks the target component and stats by name. LichKing gets LichKingTarget and
				// 200 health, and ZombieKnight gets ZombieKnightTarget and 20. Every other name
				// gets plain Targetable with 20 health, at speed 2.5 for ZombieCharger and 1.5
				// otherwise. Damage is 3 throughout.
				Zombie zombie = name == "LichKing" ? Body<Zombie, LichKingTarget>(go, walker, 200f, 3f, 1.5f) : name == "ZombieKnight" ? Body<Zombie, ZombieKnightTarget>(go, walker, 20f, 3f, 1.5f) : Body<Zombie, Targetable>(go, walker, 20f, 3f, name == "ZombieCharger" ? 2.5f : 1.5f);
				zombie.characterType = name == "LichKing" ? CharacterType.Boss : CharacterType.Normal;
				zombie.targetFilter = 1 << PlayerLayer;
				zombie.stat.force = 2f;
				ZombieKind(zombie, name).reactTime = 0.3f;
				go.AddComponent<NightRage>().rageMultiplier = 1.5f;
				Build.Child<SpriteRenderer>(go, "eyes").gameObject.AddComponent<ShowOnSpecificTime>().onNight = true;
				Recorder recorder = go.AddComponent<Recorder>();
				recorder.recordDeath = recorder.recordSpawn = true;
				ScoreGiver score = go.AddComponent<ScoreGiver>();
				score.onDead = true;
				score.score = 10;
				ExpGiver exp = go.AddComponent<ExpGiver>();
				exp.onDead = true;
				exp.amount = 2;
			}

			GameObject coin = PickUp<Coin>("Coin").gameObject;
			coin.GetComponent<Coin>().value = 5;
			Health health = PickUp<Health>("HealthPickUp");
			health.healPercent = 0.2f;
			GameObject gem = PickUp<GemPickUp>("Gem").gameObject;
			VirtualItemPickUp zeus = PickUp<VirtualItemPickUp>("Zeus");
			zeus.storeId = "blessing_zeus";
			// Entries are appended to whatever the loaded DropZombie asset already lists, not put
			// in its place.
			DropData drops = Load<DropData>("DropZombie");
			drops.dropList.Add(new RandomElement { chance = 0.1f, minCount = 1, maxCount = 1, obj = gem });
			drops.dropList.Add(new RandomElement { chance = 0.1f, minCount = 1, maxCount = 1, obj = zeus.gameObject });
			// Coins always drop, one or two at a time. Gem and Zeus pick-ups drop at a chance of
			// 0.1 each, health at 0.2.
			drops.dropList.Add(new RandomElement { chance = 1f, minCount = 1, maxCount = 2, obj = coin });
			drops.dropList.Add(new RandomElement { chance = 0.2f, minCount = 1, maxCount = 1, obj = health.gameObject });
			Load<DropData>("DropGoldy").dropList.Add(new RandomElement { chance = 1f, minCount = 5, maxCount = 5, obj = coin });
			ChestDrop(Load<DropData>("DropGoldy"));

			// Each argument after the path is one wave: "0:0,0:1" spawns zombie 0 with skin 0 and
			// zombie 0 with skin 1.
			Waves("WavesNormal", "0:0", "0:0,0:1", "0:0,0:0");
			Waves("WavesNormalFinal", "0:1,0:1,1:2");
			Waves("WavesTimed", "0:0,2:3", "0:0,0:1,5:6");
			Waves("WavesBoss", "0:0", "0:1");
			Waves("WavesBossFinal", "3:4");
			DropData boss = Build.Asset("DropBoss", ScriptableObject.CreateInstance<DropData>());
			// DropBoss is a fresh asset whose list is replaced outright, so it always drops
			// exactly ten coins.
			boss.dropList = new List<RandomElement> { new RandomElement { chance = 1f, minCount = 10, maxCount = 10, obj = coin } };
			foreach (string name in new[] { "Graveyard", "GraveyardLow" })
			{
				// Instantiate clones Forest, so both saved assets are copies and Forest itself
				// stays unchanged. Both copies are named "Graveyard".
				StageDisplayData display = Build.Asset(name, (StageDisplayData)Object.Instantiate(Load<StageDisplayData>("Forest")));
				display.name = "Graveyard";
			}
		}

		static P PickUp<P>(string name) where P : PickUp
		{
			GameObject go = Build.Resource("PickUps/" + name);
			go.layer = PickUpLayer;
			CircleCollider2D c = go.AddComponent<CircleCollider2D>();
			c.radius = 0.4f;
			c.offset = new Vector2(0f, 0.4f);
			c.isTrigger = true;
			return go.AddComponent<P>();
		}

		// A wave list: each wave is "zombie:skin,...".
		static void Waves(string path, params string[] waves)
		{
			WaveList list = Build.Asset(path, ScriptableObject.CreateInstance<WaveList>());
			list.waveDatas = new WaveDataContainer[waves.Length];
			for (int i = 0; i < waves.Length; i++)
			{
				WaveData wave = new WaveData { canDuplicate = true };
				// Each pair is split on ':' into a zombie id then a skin id. A pair without ':'
				// leaves no second element and throws, and an empty wave string fails int.Parse.
				foreach (string pair in waves[i].Split(','))
					wave.spawnList.Add(new ZombieSkinPair { zombieId = int.Parse(pair.Split(':')[0]), skinId = int.Parse(pair.Split(':')[1]) });
				list.waveDatas[i] = new WaveDataContainer { waveData = wave };
			}
		}
	}
}
