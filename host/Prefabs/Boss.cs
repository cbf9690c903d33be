using UnityEngine;

namespace Host
{
	// What Boss stages and the fever load by name: the crystal's explosion, the coin rain, the fever manager with the zombies the falling hero catches and its tilt hint; the HUD's boss bar and fever count; the stages' night decoration; the zombies' kinds.
	public static partial class Boot
	{
		static void BuildBoss()
		{
			Build.Asset("Sounds/Crumbling", Build.Clip("Crumbling"));
			Effect("Effects/CrystalExplode", 3f);
			CoinParticle rain = Build.Resource("Effects/CoinRain").AddComponent<CoinParticle>();
			rain.value = 5;
			rain.emissionRate = 10;

			ZombiePickup caught = PickUp<ZombiePickup>("FeverZombie");
			caught.score = 10;
			caught.rotationShake = 5f;
			caught.shakeDuration = 0.2f;
			GameObject tilt = Build.Resource("TiltIndicator");
			Build.Label(tilt, "Label", "Tilt to steer!");
			tilt.AddComponent<SelfDestruct>().after = 1f;

			GameObject go = Build.Resource("FeverManager");
			go.AddComponent<Pausable>();
			FeverManager fever = go.AddComponent<FeverManager>();
			fever.crumbleTime = 1f;
			fever.heights = new[] { 20f, 30f };
			fever.flySpeed = 10f;
			fever.fallSpeed = 5f;
			fever.speedDiff = 2f;
			fever.spawnAfter = 0.5f;
			fever.minHeight = 3f;
			fever.distance = 3f;
			fever.specialDistance = 2f;
			fever.moveSpeed = 5f;
			fever.finishHeight = 0.5f;
			fever.finishDelay = 1f;
			fever.zombieDebrisPrefab = Load<GameObject>("Effects/ZombieDebris");
			fever.zombiePrefab = caught.gameObject;
			fever.tiltIndicator = tilt;

			// The moon comes with the night (the stage display spawns it) and goes with the day.
			GameObject moon = Prefab.Create("Moon");
			moon.AddComponent<SpriteRenderer>();
			foreach (string name in new[] { "Forest", "ForestLow", "Graveyard", "GraveyardLow" })
			{
				Load<StageDisplayData>(name).skyDecorNight = moon;
			}
		}

		// A zombie's weapon and control as its kind asks: the charger snorts (a "!" over it) and charges from wall to wall, the golden one flees him and
		// sinks back into the ground, the riser climbs out of it, the mortar zombie lobs goo whose pool holds the hero until the player taps the screen's halves in turn.
		static GenericZombieControl ZombieKind(Zombie zombie, string name)
		{
			GameObject go = zombie.gameObject;
			if (name != "ZombieMortar") Weapon<BasicWeapon>(zombie, 0.9f, 1f);
			switch (name)
			{
				case "ZombieCharger":
					ZombieChargerControl charger = go.AddComponent<ZombieChargerControl>();
					charger.firstReactTime = 1f;
					charger.snortSound = Build.Clip("Snort");
					charger.bangSound = Build.Clip("Bang");
					charger.warningDelay = 0.8f;
					charger.warning = Build.Resource("ZombieWarning");
					Build.Label(charger.warning, "Label", "!");
					return charger;
				case "LichKing":
					return LichKing(zombie);
				case "ZombieHarpy":
					return Harpy(zombie);
				case "ZombieKnight":
					return Knight(zombie);
				case "ZombieDryad":
					return Dryad(zombie);
				case "ZombieRiser":
					go.AddComponent<GroundRiser>().dirt = Load<GameObject>("Effects/Dirt");
					return go.AddComponent<GenericZombieControl>();
				case "ZombieGoldy":
					go.AddComponent<GroundRiser>().dirt = Effect("Effects/Dirt");
					ZombieGoldenController goldy = go.AddComponent<ZombieGoldenController>();
					goldy.sleepAfter = 8f;
					goldy.minDistance = 3f;
					return goldy;
				case "ZombieMortar":
					MortarWeapon mortar = Weapon<MortarWeapon>(zombie, 6f, 3f);
					mortar.origin = mortar.start;
					mortar.precision = 5f;
					GooProjectile goo = Projectile<GooProjectile>("Goo", 8f, 0.2f);
					goo.filter = 1 << TerrainLayer;
					GooPickup pool = PickUp<GooPickup>("GooPool");
					pool.rootDuration = 4f;
					pool.rootEffect = Load<GameObject>("Effects/Root");
					pool.threshold = 6;
					pool.qteUI = Build.Resource("GooQTE");
					Build.Label(pool.qteUI, "Label", "Tap left and right!");
					Build.Child<UIEventListener>(pool.qteUI, "TapArea");
					goo.gooPool = pool.gameObject;
					mortar.projectile = goo;
					return go.AddComponent<ZombieMortarControl>();
				default:
					return go.AddComponent<GenericZombieControl>();
			}
		}

		// The harpy flies (a kinematic body) from perch to perch; a "!" before it swoops on the hero or sprays feather darts at him; bounced on, it is stunned.
		static GenericZombieControl Harpy(Zombie zombie)
		{
			GameObject go = zombie.gameObject;
			RuntimeAnimatorController harpy = Controller("Harpy", "idle 1 loop", "walk 1 loop", "dead 1", "attack_swoop 0.6 >swoop", "swoop 1 loop", "swoop_end 0.4 >ascend",
				"ascend 0.3 >idle", "attack_dart 0.8 ConfirmAttack@0.5 >idle", "stun 1 loop", "stun_finish 0.4 >ascend");
			Load<AnimatorOverrideController>("ZombieHarpyAnimator").runtimeAnimatorController = harpy;
			zombie.sprite.GetComponent<Animator>().runtimeAnimatorController = harpy;
			go.GetComponent<Rigidbody2D>().isKinematic = true;
			ZombieHarpyControl control = go.AddComponent<ZombieHarpyControl>();
			control.minX = -6f;
			control.maxX = 6f;
			control.initY = 8f;
			control.flyY = 3.5f;
			control.flySpeed = 4f;
			control.swoopSpeed = 10f;
			control.stunDuration = 2f;
			control.featherDart = Projectile<BasicProjectile>("FeatherDart", 8f, 0.1f);
			control.featherDart.filter = 1 << PlayerLayer | 1 << TerrainLayer;
			control.dartCount = 3;
			control.sprayCone = 30f;
			control.omniDartCount = 8;
			control.warning = Load<GameObject>("ZombieWarning");
			control.warningDelay = 0.6f;
			return control;
		}

		// The Lich King: falls fake-dead until its phylactery is struck down (with more deaths allowed it would rise again); a "!" before it pours pools of darkness
		// on both sides with a blast, or casts its death ray; its own spawner raises zombies around it while it lives.
		static GenericZombieControl LichKing(Zombie zombie)
		{
			GameObject go = zombie.gameObject;
			RuntimeAnimatorController lich = Controller("LichKing", "idle 1 loop", "walk 1 loop", "dead 1", "attack 0.8 ConfirmAttack@0.5 >idle",
				"attack_death_carpet 1 ConfirmSkill@0.6 >idle", "fake_dead 1 ConfirmDead@0.8", "revive 1 >idle");
			Load<AnimatorOverrideController>("LichKingAnimator").runtimeAnimatorController = lich;
			zombie.sprite.GetComponent<Animator>().runtimeAnimatorController = lich;
			go.AddComponent<LichKingArmor>();
			LichKingTarget target = go.GetComponent<LichKingTarget>();
			target.healthScale = 1f;
			target.phylacteryScale = 0.5f;
			target.maxDeath = 1;

			GameObject pool = Build.Resource("Effects/PoolOfDarkness");
			Trap trap = pool.AddComponent<Trap>();
			trap.start = Point(pool, "start", -1f, 0.5f);
			trap.end = Point(pool, "end", 1f, 0.5f);
			trap.filter = 1 << PlayerLayer;

			GameObject adds = Build.Child(go, "spawner");
			BasicZombieSpawner spawner = adds.AddComponent<BasicZombieSpawner>();
			spawner.spawnInterval = 3f;
			spawner.spawnDelay = 2f;
			spawner.minZombies = 1;
			spawner.maxZombies = 3;
			spawner.waveInterval = 8f;
			Waves("WavesLichKing", "0:0", "0:1");
			spawner.spawnTable = Load<WaveList>("WavesLichKing");

			LichKingControl control = go.AddComponent<LichKingControl>();
			control.xMin = -6f;
			control.xMax = 6f;
			control.poolOfDarkness = pool;
			control.deathPlosion = Effect("Effects/DeathPlosion");
			control.deathPlosionSound = Build.Clip("DeathPlosion");
			control.poolDuration = 3f;
			control.poolScale = 0.2f;
			control.poolDistance = 2f;
			control.deathPlosionScale = 1f;
			control.deathPlosionRadius = 2f;
			control.deathRaySound = Build.Clip("DeathRay");
			control.deathRayRoot = Point(go, "deathRay", 0f, 1.2f);
			control.spawner = spawner;
			control.poolThreshold = 1;
			control.deathRageThreshold = 1;
			control.deathRageMultiplier = 0.7f;
			control.warning = Load<GameObject>("ZombieWarning");
			control.warningDelay = 0.8f;
			return control;
		}

		// The HUD's boss health bar (hidden until a boss spawns) and the count of zombies caught in a fever fall.
		static void BossHUD(GameObject hud)
		{
			BossHP boss = Build.Child<BossHP>(hud, "BossHP");
			boss.hpBar = Slider(boss.gameObject, "Bar");
			boss.fillTime = 1f;
			Build.Label(boss.gameObject, "Name", "Lich King");
			FeverLabel fever = Build.Child<FeverLabel>(hud, "Fever");
			fever.label = Build.Label(fever.gameObject, "Count");
		}
	}
}
