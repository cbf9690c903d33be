/*
 * Starts a headless player run. Start brings up the local SNTP and REST servers and points the
 * NTP_SERVER and FENTAZA_SERVER variables at them unless they are already set. It then rebuilds
 * base_data.db from its SQL script. Only on its first call does it register every file under
 * assets/Resources and build the prefabs, scenes, modes and tutorials. Launch wraps Start with the
 * data paths before it and a scene load plus one engine step after it.
 */
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static partial class Boot
	{
		public const string FirstScene = "Boot";
		/// <summary>
		/// Set once the one-time registration below has run, so later Start calls from a second
		/// Launch reuse the registered resources and prefabs.
		/// </summary>
		static bool built;
		static GameObject sdk;

		// A player's start: the data folders, the project's scenes and assets, then the first scene's (or the named scene's) first frame.
		public static void Launch(string persistent, string streaming, string scene = FirstScene)
		{
			// Must come before Start, because Start writes the built database under
			// Application.streamingAssetsPath.
			Application.SetDataPaths(persistent, streaming);
			Start();
			Application.LoadLevel(scene);
			// One step runs the loaded scene's first frame before Launch returns.
			Engine.Step();
		}

		public static void Start()
		{
			string assets = Path.Combine(AppContext.BaseDirectory, "assets");
			SntpServer.Start();
			// A value already present in the environment wins, so a run can point at another time
			// server.
			if (Environment.GetEnvironmentVariable("NTP_SERVER") == null) Environment.SetEnvironmentVariable("NTP_SERVER", SntpServer.Address);
			RestServer.Start(Path.Combine(assets, "RestServer", "seed.json"));
			if (Environment.GetEnvironmentVariable("FENTAZA_SERVER") == null) Environment.SetEnvironmentVariable("FENTAZA_SERVER", RestServer.Address);
			// Runs on every Start, ahead of the built guard, so each launch rebuilds the database
			// from the SQL script.
			DataFile.Build(Path.Combine(assets, "StreamingAssets", "base_data.sql"), Path.Combine(Application.streamingAssetsPath, "base_data.db"));
			if (built) return;
			built = true;
			string resources = Path.Combine(assets, "Resources");
			foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
			{
				// Key is the relative path without extension and with forward slashes:
				// assets/Resources/Data/x.json registers as "Data/x".
				string path = Path.ChangeExtension(Path.GetRelativePath(resources, file), null).Replace('\\', '/');
				Resources.Register(path, new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
			}
			sdk = FentazaSdkPrefab();
			BuildSdkViews();
			BuildTutorials();
			BuildCharacterData();
			BuildTitle();
			BuildDialogs();
			BuildRelics();
			BuildNewsDetail();
			BuildMenuGroups();
			RegisterScenes();
			RegisterTestScenes();
			BuildModes();
			BuildEventDrops();
			TutorialSteps();
			HeroTutorialSteps();
		}
	}
}
