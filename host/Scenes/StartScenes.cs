/*
 * Registers a builder for each named scene and builds that scene's objects in code. The first
 * scene runs an ObbLoader that moves on to "Init". Init creates the objects marked DontDestroyThis
 * that last for the whole run and wires them into one ApplicationController. The stage and menu
 * scenes add only a camera and their own display objects. The scene name given at launch picks the
 * first builder; the others run when a scene of that name is loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	// The game's scenes: "Boot" (the expansion-file check), "Init" (the objects kept for the whole run), then the stage scenes the menus load.
	public static partial class Boot
	{
		static void RegisterScenes()
		{
			// Starting from FirstScene leads into Init, because the loader's nextScene is set to
			// it.
			Application.RegisterScene(FirstScene, () => new GameObject("ObbLoader").AddComponent<ObbLoader>().nextScene = "Init");
			Application.RegisterScene("Init", InitScene);
			Application.RegisterScene("MainScene", StageScene);
			Application.RegisterScene("MenuScene", MenuScene);
		}

		static void InitScene()
		{
			GameObject app = new GameObject("Application");
			app.AddComponent<DontDestroyThis>();
			app.AddComponent<Coroutiner>();

			ResourceManager resources = Build.Child<ResourceManager>(app, "ResourceManager");
			// Reflection puts a new empty dictionary into the ResourceManager's private resources
			// field, so its cache starts empty.
			typeof(ResourceManager).GetField("resources", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(resources, new Dictionary<string, Object>());

			PlayerIOBackendService backend = Build.Child<PlayerIOBackendService>(app, "Backend");
			backend.gameId = "game";
			// The backend and the ApplicationController built below both get Module("FirstRun") as
			// moduleToWait.
			backend.moduleToWait = Module("FirstRun");
			StarterPack(backend);

			Audio2D audio = Build.Child<Audio2D>(app, "Audio2D");
			audio.bgm = new[] { Build.Clip("MainTheme") };
			audio.minInterval = 0.05f;

			BlessingManager blessings = Build.Child<BlessingManager>(app, "BlessingManager");
			blessings.maxBlessings = 3;
			blessings.regenDuration = 86400;
			blessings.rollPrice = 10;
			blessings.revivePrice = 5;
			blessings.maxWeight = 100f;
			blessings.damageOnBoss = 0.1f;
			blessings.confirmGemDialog = "Dialogs/GemConfirmation";
			blessings.reviveModule = Module("Revive");

			MissionManager missions = Build.Child<MissionManager>(app, "MissionManager");
			missions.missionMessage = missionMessage;

			StageGeneratorSettings(Build.Child<StageGenerator>(app, "StageGenerator"));
			FightObjects(app);

			GameObject uiRoot = new GameObject("UI Root");
			uiRoot.AddComponent<DontDestroyThis>();
			uiRoot.AddComponent<UIRoot>();
			GameObject cam = Build.Child(uiRoot, "Camera");
			cam.AddComponent<Camera>();
			UIController ui = uiRoot.AddComponent<UIController>();
			ui.source = cam.AddComponent<UICamera>();
			// These paths match the strings later given to ac.mainMenuGroup, detailMenuGroup and
			// pauseMenuGroup. BasicGame.InGameState loads groups by those strings, so changing one
			// path without the other makes them name different groups.
			ui.menuGroups = new[] { Resources.Load<MenuGroup>("MenuGroups/Main"), Resources.Load<MenuGroup>("MenuGroups/Detail"), Resources.Load<MenuGroup>("MenuGroups/Pause") };
			Dialogs(ui);

			GameObject loading = Build.Child(uiRoot, "InitLoading");
			// The ApplicationController is added only after the backend, the loading screen and
			// the UI exist, because its fields below point at them.
			ApplicationController ac = app.AddComponent<ApplicationController>();
			ac.initLoadingScreen = loading;
			ac.initLoadingBar = Build.Child<UISlider>(loading, "Bar");
			ac.initLoadingBar.value = 0f;
			ac.initLoadingLabel = Build.Label(loading, "Label");
			ac.backendService = backend.gameObject;
			ac.language = "English";
			ac.reminderDelay = 86400f;
			ac.title = "Title";
			ac.titleDelay = 1f;
			ac.intro = "Intro";
			ac.mainMenuGroup = "MenuGroups/Main";
			ac.detailMenuGroup = "MenuGroups/Detail";
			ac.pauseMenuGroup = "MenuGroups/Pause";
			ac.connectingLabel = "loading.label.Connecting";
			ac.updatingLabel = "loading.label.Updating";
			ac.syncLabel = "loading.label.Syncing";
			ac.loadingLabel = "loading.label.Loading";
			// The connecting, updating and sync parts sum to 0.9.
			ac.connectingPart = 0.2f;
			ac.updatingPart = 0.5f;
			ac.syncPart = 0.2f;
			ac.tutorialManager = tutorials.GetComponent<TutorialManager>();
			ac.moduleToWait = Module("FirstRun");
			ac.chestTutorial = Module("Chest");
			ac.navModules = new[] { Module("Navigation") };
			ac.fentazaSDK = sdk;
		}

		// MainScene (the title's live stage) and the stage scenes: the camera, the stage display's planes and the moving stage the crystal leads.
		static void StageScene()
		{
			// The MainCamera tag lets Unity find this as the scene's main camera.
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<GameCamera>();

			GameObject display = new GameObject("StageDisplay");
			StageDisplayManager sdm = display.AddComponent<StageDisplayManager>();
			// Each of the six sprite planes gets its own child object, and each gets a matching
			// anchor transform below.
			sdm.sky = Build.Child<SpriteRenderer>(display, "sky");
			sdm.background = Build.Child<SpriteRenderer>(display, "background");
			sdm.farMid = Build.Child<SpriteRenderer>(display, "farMid");
			sdm.nearMid = Build.Child<SpriteRenderer>(display, "nearMid");
			sdm.floor = Build.Child<SpriteRenderer>(display, "floor");
			sdm.foreground = Build.Child<SpriteRenderer>(display, "foreground");
			sdm.skyAnchor = Build.Child(display, "skyAnchor").transform;
			sdm.backAnchor = Build.Child(display, "backAnchor").transform;
			sdm.farAnchor = Build.Child(display, "farAnchor").transform;
			sdm.nearAnchor = Build.Child(display, "nearAnchor").transform;
			sdm.floorAnchor = Build.Child(display, "floorAnchor").transform;
			sdm.foreAnchor = Build.Child(display, "foreAnchor").transform;
			// An empty array leaves the display with no particle planes.
			sdm.particlePlanes = new Transform[0];
			sdm.levelLabel = levelLabel;

			new GameObject("MovingStage").AddComponent<Follow>();
			FightSceneObjects();
		}

		// What the fight adds to the stage scenes (another file).
		static partial void FightSceneObjects();

		// MenuScene: the last frame of the stage behind the detail menus.
		static void MenuScene()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			new GameObject("ScreenShot").AddComponent<UITexture>().gameObject.AddComponent<ScreenShotSetter>();
		}
	}
}
