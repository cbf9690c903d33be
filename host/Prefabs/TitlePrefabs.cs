/*
 * Builds the tutorial manager prefab with one TutorialModule child per name in TutorialModules. It
 * also builds the intro, the title, the mission and level message prefabs, the forest stage
 * display assets, the drop tables, the crystal and the control schemes, and fills a StageGenerator
 * with shared settings. BuildTutorials sets the static tutorials field and Module reads it, so
 * BuildTutorials must run before any caller of Module, such as RelicMenu. missionMessage and
 * levelLabel keep the two message prefabs.
 */
using UnityEngine;

namespace Host
{
	// The tutorial manager with its modules, the intro, the title, and what the title's live stage loads by name.
	public static partial class Boot
	{
		static GameObject tutorials, missionMessage, levelLabel;

		// A module of the tutorial manager prefab (its steps: host/Prefabs/Tutorials.cs).
		public static TutorialModule Module(string name)
		{
			// Find searches only direct children by name. For an unknown name it returns null and
			// GetComponent throws.
			return tutorials.transform.Find(name).GetComponent<TutorialModule>();
		}

		// The modules; each saves its completion under "tutorial_" and its lower-case name (HowTo none: it runs whenever it is started).
		static readonly string[] TutorialModules = { "FirstRun", "Navigation", "Chest", "Fuse", "Revive", "HowTo", "VButton", "Touch", "Skill", "Blessing", "Drop", "Spin", "Boss", "Stamina", "SpeedUp", "Character", "Trial", "LevelSelect" };

		static void BuildTutorials()
		{
			tutorials = Prefab.Create("TutorialManager");
			TutorialManager manager = tutorials.AddComponent<TutorialManager>();
			tutorials.AddComponent<DontDestroyThis>();
			manager.modules = new System.Collections.Generic.List<TutorialModule>();
			foreach (string name in TutorialModules)
			{
				TutorialModule module = Build.Child<TutorialModule>(tutorials, name);
				// HowTo gets a null key, and the others get a lower-case key, e.g.
				// tutorial_levelselect for LevelSelect.
				module.saveKey = name == "HowTo" ? null : "tutorial_" + name.ToLowerInvariant();
				// VButton, Touch and SpeedUp are the only modules with autoStart turned off.
				module.autoStart = name != "VButton" && name != "Touch" && name != "SpeedUp";
				manager.modules.Add(module);
			}
		}

		static void BuildTitle()
		{
			GameObject intro = Build.Resource("Intro");
			intro.AddComponent<Intro>();
			SelfDestruct end = intro.AddComponent<SelfDestruct>();
			end.after = 20f;
			// A tap first calls Intro's Skip and then DestroySelf on the same SelfDestruct that
			// otherwise removes the intro after 20.
			UIButton skip = Build.Button(intro, "BtnSkip", intro.GetComponent<Intro>(), "Skip");
			skip.onClick.Add(new EventDelegate(end, "DestroySelf"));

			Build.Resource("Title").AddComponent<Animator>();
			missionMessage = MessagePrefab("MissionMessage");
			levelLabel = MessagePrefab("LevelLabel");

			foreach (string name in new[] { "Forest", "ForestLow" })
			{
				// Both variants are registered under their own keys, Forest and ForestLow, but
				// both are named Forest. Their sprites load with their own prefix, e.g.
				// ForestLowSky.
				StageDisplayData display = Build.Asset(name, ScriptableObject.CreateInstance<StageDisplayData>());
				display.name = "Forest";
				display.sky = Build.Sprite(name + "Sky");
				display.background = Build.Sprite(name + "Background");
				display.farMid = Build.Sprite(name + "FarMid");
				display.nearMid = Build.Sprite(name + "NearMid");
				display.floor = Build.Sprite(name + "Floor");
				display.foreground = Build.Sprite(name + "Foreground");
				display.ambientNightColor = display.nightColor = new Color(0.4f, 0.4f, 0.6f, 1f);
			}
			// Both drop tables start with empty lists, ready for entries such as the one ChestDrop
			// adds.
			DropData drops = Build.Asset("DropZombie", ScriptableObject.CreateInstance<DropData>());
			drops.dropList = new System.Collections.Generic.List<RandomElement>();
			DropData goldy = Build.Asset("DropGoldy", ScriptableObject.CreateInstance<DropData>());
			goldy.dropList = new System.Collections.Generic.List<RandomElement>();

			GameObject crystal = Build.Resource("Crystal");
			crystal.AddComponent<Animator>();
			Build.Child<SpriteRenderer>(Build.Child(crystal, "sprite"), "crystal");

			foreach (string scheme in new[] { "Button", "Touch" })
			{
				ControlScheme control = Build.Asset(scheme, ScriptableObject.CreateInstance<ControlScheme>());
				// Button maps to VButtonControl with sprite control_button, and Touch maps to
				// TouchControlManual with sprite control_touch.
				control.control = scheme == "Button" ? "VButtonControl" : "TouchControlManual";
				control.image = Build.Sprite("control_" + scheme.ToLowerInvariant());
			}
		}

		// The shared stage settings; the paths name what the fight's prefabs register.
		static void StageGeneratorSettings(StageGenerator sg)
		{
			sg.playerSpawnSound = "Sounds/PlayerSpawn";
			sg.playerSpawnEffect = "Effects/PlayerSpawn";
			sg.followDelay = 0.5f;
			sg.freeReviveChance = 0.1f;
			sg.reviveDuration = 5f;
			sg.warningDuration = 2f;
			sg.warning = "Effects/Warning";
			sg.warningSound = "Sounds/Warning";
			sg.finalPickUpDuration = 5f;
			sg.daySound = "Sounds/Day";
			sg.nightSound = "Sounds/Night";
			sg.baseDecay = 1f;
			sg.decayRate = 0.1f;
			// Crystal and, below, DropGoldy name the Crystal resource and the DropGoldy asset that
			// BuildTitle registers.
			sg.crystal = "Crystal";
			sg.xAxis = true;
			sg.threshold = new Vector2(1f, 1f);
			// The spawn bounds run from (-8, -5) to (8, 5), and stageXMin and stageXMax repeat the
			// same width of -8 to 8.
			sg.min = new Vector2(-8f, -5f);
			sg.max = new Vector2(8f, 5f);
			sg.spawnInterval = 1f;
			sg.spawnDelay = 2f;
			sg.spawnVariance = 0.5f;
			sg.zapEffect = "Effects/Zap";
			sg.zapSounds = new[] { "Sounds/Zap" };
			sg.zapSize = 1f;
			sg.dirtSounds = new[] { "Sounds/Dirt" };
			sg.spawnSound = new[] { "Sounds/ZombieSpawn" };
			sg.rageWaveMultiplier = 1.5f;
			sg.stageXMin = -8f;
			sg.stageXMax = 8f;
			sg.coinRain = "Effects/CoinRain";
			sg.feverManager = "FeverManager";
			sg.goldyId = 4;
			sg.goldyChance = 5;
			sg.goldyDrop = "DropGoldy";
			sg.crystalExplode = "Effects/CrystalExplode";
			sg.crumblingSound = "Sounds/Crumbling";
			sg.crystalCrackDelay = 1f;
			sg.startColor1 = sg.startColor2 = Color.white;
			sg.endColor1 = sg.endColor2 = Color.red;
		}

		/// <summary>
		/// The shared builder for MissionMessage and LevelLabel: a resource whose SimpleMessage
		/// shows its Label child and that is removed by a SelfDestruct set to 2.
		/// </summary>
		static GameObject MessagePrefab(string name)
		{
			GameObject prefab = Build.Resource(name);
			prefab.AddComponent<SimpleMessage>().label = Build.Label(prefab, "Label");
			prefab.AddComponent<SelfDestruct>().after = 2f;
			return prefab;
		}
	}
}
