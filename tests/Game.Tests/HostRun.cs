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
		}

		internal static void Launch(string root, string scene = Boot.FirstScene)
		{
			Boot.Launch(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"), scene);
		}

		internal static string Do(string line) { return Commands.Execute(line); }

		// Runs until the main menu shows with the news popped over it, then closes the news; returns the last screen.
		internal static string ToMainMenu()
		{
			string screen = "";
			for (int i = 0; i < 300 && !(screen = Do("screen")).Contains("News(Clone)/BtnClose"); i++) Do("wait 0.2");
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
			Engine.Reset();
			SQLite.Close();
			Directory.Delete(root, true);
		}
	}
}
