using UnityEngine;

namespace Host
{
	// What Boss stages and the fever load by name: the crystal's explosion, the coin rain, the fever manager with the zombies the falling hero catches and its tilt hint; the HUD's boss bar and fever count; the stages' night decoration.
	public static partial class Boot
	{
		static void BuildBoss()
		{
			Build.Asset("Sounds/Crumbling", Build.Clip("Crumbling"));
			Effect("Effects/CrystalExplode");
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
