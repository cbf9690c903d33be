using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N"));

		public TutorialTests()
		{
			Engine.Reset();
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
		}

		public void Dispose()
		{
			Engine.Reset();
			if (Directory.Exists(root)) Directory.Delete(root, true);
		}

		static TutorialModule Module(TutorialManager manager, string key, params ITutorial[] steps)
		{
			var module = new GameObject(key).AddComponent<TutorialModule>();
			module.saveKey = key;
			module.autoStart = true;
			module.steps.AddRange(steps);
			manager.modules.Add(module);
			return module;
		}

		static TutorialManager Manager()
		{
			var manager = new GameObject("TutorialManager").AddComponent<TutorialManager>();
			manager.modules = new System.Collections.Generic.List<TutorialModule>();
			return manager;
		}

		[Fact]
		public void AModuleRunsItsStepsInTurnAndItsCompletionIsSaved()
		{
			var wait = new WaitForTime { time = 1f };
			var complete = new CompleteTutorial();
			var module = Module(Manager(), "tutorial_first_run", wait, complete);
			int ended = 0;
			module.onEnd += () => ended++;

			Engine.Step();
			Assert.True(module.isStarted && wait.isStarted);
			Assert.False(module.IsDone);

			Engine.Run(1.5f);
			Assert.False(module.isStarted);
			Assert.True(module.IsDone);
			Assert.Equal(1, ended);

			SecurePrefs.Save();
			Engine.Reset();
			Application.SetDataPaths(Path.Combine(root, "other"), Path.Combine(root, "streaming"));
			Assert.False(SecurePrefs.GetInt("tutorial_first_run", 0) != 0);
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			var again = Module(Manager(), "tutorial_first_run", new WaitForTime { time = 1f });
			Engine.Step();
			Assert.True(again.IsDone);
			Assert.False(again.isStarted);
		}

		[Fact]
		public void EndingARunningModuleEndsItsStepAndAResetModuleRunsAgain()
		{
			var manager = Manager();
			var wait = new WaitForTime { time = 5f };
			var module = Module(manager, "tutorial_controls", wait);
			Engine.Step();

			manager.EndTutorial(module);
			Assert.False(module.isStarted || wait.isStarted);
			Assert.True(module.IsDone);
			manager.StartTutorial(module);
			Assert.False(module.isStarted);

			module.ResetModule();
			Assert.False(module.IsDone);
			manager.StartTutorial(module);
			Assert.True(module.isStarted && wait.isStarted);
		}
	}
}
