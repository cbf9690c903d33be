using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Fentaza.Framework;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The host's start as Program.Main does it, for tests that play the game with the typed commands.
	internal static class HostRun
	{
		const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;

		// What a fresh process starts without: the scene's objects, the open data file, and the game's statics that outlive a scene
		// (the SDK's init event, the stage caches, the queue of data file queries).
		internal static void Fresh()
		{
			Engine.Reset();
			SQLite.Close();
			typeof(FentazaSDK).GetField("onInitCompleteEvent", Static).SetValue(null, null);
			typeof(StageManager).GetField("_latestStage", Static).SetValue(null, null);
			StageManager.RefreshAllCache();
			((Queue<IEnumerator>)typeof(SQLite).GetField("queryQueue", Static).GetValue(null)).Clear();
			((IDictionary)typeof(TutorialModule).GetField("endListeners", Static).GetValue(null)).Clear();
			// The Endless run's wave list counts its waves for the whole process (a test may have drawn its later waves).
			WaveList endless = Resources.Load<WaveList>("WavesEndless");
			if (endless != null) endless.ResetCounter();
			((IDictionary)typeof(TutorialModule).GetField("running", Static).GetValue(null)).Clear();
			typeof(UILock).GetField("_lockMap", Static).SetValue(null, null);
			CharacterManager.trialCharacter = null;
			// The tutorial manager prefab's modules and steps unstarted (an earlier test's options may have started its HowTo module).
			GameObject tutorials = (GameObject)typeof(Boot).GetField("tutorials", Static).GetValue(null);
			if (tutorials == null) return;
			foreach (TutorialModule module in tutorials.GetComponentsInChildren<TutorialModule>(true))
			{
				foreach (ITutorial step in module.steps)
					if (step is AbstractTutorial) typeof(AbstractTutorial).GetField("_isStarted", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(step, false);
			}
		}

		internal static void Launch(string root, string scene = Boot.FirstScene)
		{
			Boot.Launch(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"), scene);
		}

		internal static string Do(string line) { return Commands.Execute(line); }

		internal const string Strike = "repeat 4 press LeftBtn; release LeftBtn; tap AttackBtn; wait 0.3; press RightBtn; release RightBtn; tap AttackBtn; wait 0.3";
		internal const string Walk = "repeat 1 press RightBtn; wait 1; release RightBtn; press LeftBtn; wait 2; release LeftBtn; press RightBtn; wait 1; release RightBtn";

		// Strikes on both sides and walks over the drops (the power skill when ready) until the game-over menu; returns its screen.
		internal static string FightToTheEnd(Action<string> onScreen = null)
		{
			string screen = "";
			for (int i = 0; i < 40 && !(screen = Do("screen")).Contains("menu: GameOverMenu"); i++)
			{
				if (onScreen != null) onScreen(screen);
				Do(screen.Contains("SkillBtn (disabled)") ? Strike : "tap SkillBtn");
				Do(Walk);
			}
			Do("wait 5");
			return Do("screen");
		}

		// The modules of a first run (the first stage, the revive after it, the way back to the menus), and the first spin's, boss's and refill's, the hero's page and the level select's.
		static readonly string[] firstRunTutorials = { "firstrun", "navigation", "revive", "vbutton", "touch", "skill", "blessing", "drop", "spin", "boss", "speedup", "character", "levelselect" };

		// A start (or restart) on root's data with the intro seen and, unless firstRun, the first run's tutorials done (and the tutorials named by their saved keys), up to the main menu with the news closed.
		internal static string Start(string root, bool firstRun = false, params string[] tutorialsDone)
		{
			Fresh();
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			SecurePrefs.SetInt("intro_viewed", 1);
			foreach (string module in firstRunTutorials) SecurePrefs.SetInt("tutorial_" + module, firstRun ? 0 : 1);
			foreach (string key in tutorialsDone) SecurePrefs.SetInt(key, 1);
			// Past the first run, the temple's padlock has been seen opening.
			if (!firstRun)
			{
				typeof(UILock).GetField("_lockMap", Static).SetValue(null, new Dictionary<string, bool> { { "lock_fortune_wheel", true } });
				UILock.SaveStatus();
			}
			SecurePrefs.Save();
			Launch(root);
			return ToMainMenu();
		}

		// Runs until the main menu shows with the news popped over it (none pops before the first run is done), then closes the news; returns the last screen.
		internal static string ToMainMenu()
		{
			string screen = "";
			bool news = SecurePrefs.GetInt("tutorial_firstrun", 0) != 0;
			for (int i = 0; i < 300 && !(screen = Do("screen")).Contains("News(Clone)/BtnClose") && (news || GameObject.Find("Title(Clone)") == null); i++) Do("wait 0.2");
			Assert.Contains("menu: MainMenu", screen);
			for (int i = 0; i < 10 && screen.Contains("News(Clone)/BtnClose"); i++)
			{
				Do("tap News(Clone)/BtnClose");
				screen = Do("screen");
			}
			return screen;
		}

		internal static void End(string root)
		{
			// The game's reward handler, static as the app's lifetime, would outlive this test's controller.
			Soomla.CoreEvents.OnRewardGiven = null;
			// The stage caches too, which the run's unlocks (its latest stage) would leave to the next test.
			Fresh();
			Directory.Delete(root, true);
		}
	}
}
