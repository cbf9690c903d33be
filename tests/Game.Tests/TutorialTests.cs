/*
 * Drives the game's tutorial flows end to end through text commands: a test boots the game on a
 * temporary save folder, taps, presses and waits by command strings, reads the "screen" dump, and
 * checks the tutorial flags kept in SecurePrefs. Restart and RestartToTemple save the prefs and
 * relaunch on the same folder, so a test can show that a finished step stays finished. Two tests
 * build TutorialManager and TutorialModule objects directly and step the engine to check step
 * order, saving and resets. The constructor and Dispose reset the engine, the data paths and the
 * folder around each test, so no save state carries between tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// xUnit makes a new instance for every test and calls Dispose after it, so each test gets its
	/// own root folder and a freshly reset engine.
	/// </summary>
	public class TutorialTests : IDisposable
	{
		/// <summary>
		/// The "N" format gives 32 hex digits with no hyphens, so each instance gets a distinct
		/// folder name under the temp path.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "tutorial-" + Guid.NewGuid().ToString("N"));

		public TutorialTests()
		{
			Engine.Reset();
			// Both data paths point inside root, so everything the game saves during the test
			// lands in the folder Dispose removes.
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
		}

		public void Dispose()
		{
			// Drops any handlers left on the static reward event so they are not invoked during a
			// later test.
			Soomla.CoreEvents.OnRewardGiven = null;
			Engine.Reset();
			// The database is closed before the folder is deleted; the delete is recursive and is
			// skipped when the folder was never created.
			SQLite.Close();
			if (Directory.Exists(root)) Directory.Delete(root, true);
		}

		/// <summary>
		/// Play script for Until: four rounds of stepping left, striking, waiting 0.3 s, stepping
		/// right, striking and waiting 0.3 s, about 2.4 s of game time per call, so the hero keeps
		/// fighting while a test waits for a prompt.
		/// </summary>
		const string Strike = "repeat 4 press LeftBtn; release LeftBtn; tap AttackBtn; wait 0.3; press RightBtn; release RightBtn; tap AttackBtn; wait 0.3";

		/// <summary>
		/// Returns the host's reply text, which the tests check for "tapped" or "dropped" to tell
		/// whether an input reached a handler.
		/// </summary>
		static string Do(string line) { return HostRun.Do(line); }

		// Plays (one command at a time) until the screen shows text.
		static string Until(string text, string play = "wait 1")
		{
			string screen = "";
			// The screen is read before each play, and the count check comes first, so at most 60
			// plays run; with the default "wait 1" that is about a minute of game time.
			for (int i = 0; i < 60 && !(screen = Do("screen")).Contains(text); i++) Do(play);
			// Fails with the last screen read when the text never showed, and otherwise hands back
			// the screen that matched.
			Assert.Contains(text, screen);
			return screen;
		}

		// A restart on the same save, up to the main menu.
		static void Restart(string root)
		{
			// Prefs are written out first so the relaunch reads the flags this run changed.
			SecurePrefs.Save();
			HostRun.Fresh();
			HostRun.Launch(root);
			HostRun.ToMainMenu();
		}

		// A restart on the same save, up to the temple.
		static void RestartToTemple(string root)
		{
			Restart(root);
			Do("tap SidePanel/BtnTemple");
			// Gives the temple menu two seconds to open before the caller reads the screen.
			Do("wait 2");
		}

		[Fact]
		public void AFirstRunShowsTheHerosPageOnceAndGoesThroughTheControlFightAndNavigationStepsThenTheReviveStepRevivesFree()
		{
			// No news pops before the first run is done.
			Assert.DoesNotContain("News(Clone)", HostRun.Start(root, true));
			// The first stage is reached from the level select button, where the opening
			// conversation starts.
			Do("tap BtnLevelSelect");
			Until("Conversation(Clone)/Message: Zombies are coming to the gate!");
			Do("tap Conversation(Clone)/BtnNext");
			Do("tap Conversation(Clone)/BtnNext");
			// The hero's page as the first stage starts; it is not shown again.
			Assert.StartsWith("tapped", Do("tap TutorialHoplite(Clone)/BtnClose"));
			// Closing the hero's page is what sets tutorial_character to 1.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_character", 0));
			// A "dropped" reply means the pause tap reached no handler while the tutorial held the
			// screen.
			Assert.StartsWith("dropped", Do("tap BtnPause"));
			// The skill button stays hidden until its own step comes up.
			Assert.DoesNotContain("Common/SkillBtn", Do("screen"));
			// The five prompts must come in this order; plain waits let each one appear, and
			// tapping Mask dismisses it before the next.
			foreach (string step in new[] { "Tap to walk right.", "Tap to strike.", "Jump on a zombie to bounce.", "Tap to call the blessing of Zeus.", "Tap to call the blessing of Poseidon." })
			{
				Until("Highlight(Clone)/Label: " + step);
				Do("tap Mask");
			}
			// The skill prompt only comes after fighting, so Strike is used as the play action
			// here and for the closing message.
			Until("Highlight(Clone)/Label: Tap to use your skill.", Strike);
			Assert.Contains("Common/SkillBtn", Do("screen"));
			Do("tap Mask");
			Until("Conversation(Clone)/Message: The gate holds", Strike);
			// tutorial_firstrun is still 0 while the closing message is on screen and becomes 1
			// only once its Next button is tapped.
			Assert.Equal(0, (int)SecurePrefs.GetInt("tutorial_firstrun", 0));
			Do("tap Conversation(Clone)/BtnNext");
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_firstrun", 0));
			// The backend waits on the prefab's module; the end of the copy the game runs starts the starter pack.
			Assert.NotEqual(default(System.DateTime), Storage.Deserialize<System.DateTime>(PlayerIOBackendService.STARTER_PACK_START));
			Until("Highlight(Clone)/Label: Visit the temple.");
			Do("tap Mask");
			Until("Highlight(Clone)/Label: Meet your heroes here.");
			Do("tap Mask");
			Until("menu: Character");
			// Reaching the character menu completes the navigation module.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_navigation", 0));

			// The level select: the won stage's padlock opens once, input blocked meanwhile; the latest world and stage highlighted.
			Do("wait 1");
			Do("tap Character/BtnPlay");
			// The won stage's padlock is still drawn as the level select opens.
			Assert.Contains("Stages/Stage01/Lock: Locked", Do("screen"));
			// While the padlock opens, a tap on the mask is dropped.
			Assert.StartsWith("dropped", Do("tap Mask"));
			Do("wait 1");
			// After a second the lock reports Displayed and is gone from the screen, while the
			// next world's lock stays.
			Assert.Equal(UILock.LockStatus.Displayed, UILock.CheckStatus("lock_stage_01"));
			Assert.DoesNotContain("Stage01/Lock", Do("screen"));
			Assert.Contains("Worlds/World01/Lock: Locked", Do("screen"));
			Until("Highlight(Clone)/Label: Your latest world.");
			Do("tap Mask");
			Until("Highlight(Clone)/Label: Your next battle.");
			Do("tap Mask");
			// Both level select highlights must be dismissed before tutorial_levelselect is set.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_levelselect", 0));
			Do("tap LevelSelect(Clone)/Stages/Stage02");
			// Tapping a stage only selects it and shows its name; Stage00 is then selected and
			// played.
			Assert.Contains("stageName: The Village", Do("screen"));
			Do("tap LevelSelect(Clone)/Stages/Stage00");
			Do("tap LevelSelect(Clone)/BtnPlay");
			// The revive prompt comes without the hero's page, which was shown once at the first
			// stage.
			Assert.DoesNotContain("TutorialHoplite", Until("Highlight(Clone)/Label: Tap to revive."));
			Do("tap Mask");
			Until("menu: InGameMenu");
			// The revive used up no Hades blessing, as the count is still 0, and it completes
			// tutorial_revive.
			Assert.Equal(0, BlessingManager.Instance.GetBlessing(BlessingType.blessing_hades));
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_revive", 0));
		}

		[Fact]
		public void TheReviveStepWaitsForTheFirstDeathAfterTheFirstRunsWinAlsoAcrossARestart()
		{
			HostRun.Start(root);
			// Clearing the flag on the saved game puts the revive step back in its waiting state
			// before the restart.
			SecurePrefs.SetInt("tutorial_revive", 0);
			Restart(root);
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			// A win, then a restart: the revive prompt must still wait for the next death rather
			// than be lost with the session.
			Assert.Contains("Stage clear!", HostRun.FightToTheEnd());
			Restart(root);
			Do("tap BtnLevelSelect");
			// The won stage's padlock opens first.
			Do("wait 1");
			Do("tap LevelSelect(Clone)/Stages/Stage00");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Until("Highlight(Clone)/Label: Tap to revive.");
		}

		[Fact]
		public void TheBossModuleEndsWithTheLichKingsDeath()
		{
			HostRun.Start(root);
			// Clearing tutorial_boss lets the boss module run again after the restart.
			SecurePrefs.SetInt("tutorial_boss", 0);
			Restart(root);
			Do("tap BtnPlay");
			Do("wait 4");
			// Fights until the screen shows the boss health bar named Lich King.
			BossTests.Fight(s => s.Contains("BossHP/Name: Lich King"));
			Until("Highlight(Clone)/Label: A boss!");
			Do("tap Mask");
			// The second highlight is matched by its label prefix only, whatever its text.
			Until("Highlight(Clone)/Label");
			Do("tap Mask");
			BossTests.KillLichKing();
			// The flag is set only once the Lich King has been killed.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_boss", 0));
		}

		[Fact]
		public void ABossGoneBeforeItsTutorialShowsLeavesTheGameRunning()
		{
			HostRun.Start(root);
			SecurePrefs.SetInt("tutorial_boss", 0);
			Restart(root);
			bool spawned = false;
			// On the first boss spawn the handler marks it and kills the boss half a second later,
			// before its tutorial gets to show.
			Action<Zombie> kill = z => { spawned = true; Coroutiner.WaitAndDo(0.5f, () => BossNotifier.Kill(z)); };
			BossNotifier.onBossSpawn += kill;
			Do("tap BtnPlay");
			Do("wait 4");
			// The fight stops as soon as a boss has spawned; the handler is then removed so later
			// spawns are left alone.
			BossTests.Fight(s => spawned);
			BossNotifier.onBossSpawn -= kill;
			Do("wait 2");
			// A time scale of 1 shows the tutorial did not leave the game paused.
			Assert.Equal(1f, Time.timeScale);
		}

		/// <summary>
		/// Builds a module named and keyed by key that starts on its own, runs the given steps in
		/// order and is registered with manager.
		/// </summary>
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
			// The list is set here so Module can add to it.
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

			// One engine step starts the module and its first step; nothing is done yet.
			Engine.Step();
			Assert.True(module.isStarted && wait.isStarted);
			Assert.False(module.IsDone);

			// 1.5 s passes the 1 s wait, so CompleteTutorial runs, the module ends and onEnd fires
			// exactly once.
			Engine.Run(1.5f);
			Assert.False(module.isStarted);
			Assert.True(module.IsDone);
			Assert.Equal(1, ended);

			SecurePrefs.Save();
			Engine.Reset();
			// With the persistent path moved to another folder the flag reads 0, so the completion
			// lives in the saved prefs, not in memory.
			Application.SetDataPaths(Path.Combine(root, "other"), Path.Combine(root, "streaming"));
			Assert.False(SecurePrefs.GetInt("tutorial_first_run", 0) != 0);
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			// Back on the saved folder, a new module with the same key is done at once and never
			// starts its step.
			var again = Module(Manager(), "tutorial_first_run", new WaitForTime { time = 1f });
			Engine.Step();
			Assert.True(again.IsDone);
			Assert.False(again.isStarted);
		}

		[Fact]
		public void EndingARunningModuleEndsItsStepAndAResetModuleStepWaitsForThatEndToRunItAgain()
		{
			var manager = Manager();
			var wait = new WaitForTime { time = 5f };
			var module = Module(manager, "tutorial_controls", wait);
			Engine.Step();
			// waitOnInvalid makes the reset step wait while its module is still running.
			var reset = new ResetModule { moduleToReset = module, waitOnInvalid = true };
			manager.StartTutorial(reset);
			Assert.True(reset.isStarted);

			// Ending the module stops its running step and marks it done; a later StartTutorial on
			// a done module does nothing.
			manager.EndTutorial(module);
			Assert.False(module.isStarted || wait.isStarted);
			Assert.True(module.IsDone);
			manager.StartTutorial(module);
			Assert.False(module.isStarted);

			// On the next step the reset runs: the module is no longer done, it restarts with its
			// wait step, and the reset step itself ends.
			Engine.Step();
			Assert.False(reset.isStarted || module.IsDone);
			Assert.True(module.isStarted && wait.isStarted);
		}

		[Fact]
		public void ResetTutorialInTheOptionsRunsTheControlStepsAgainInTheNextStage()
		{
			HostRun.Start(root);
			// A stage given up first: its start has run this session's how-to module.
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 3");
			Do("tap BtnMain");
			Do("wait 3");
			Do("tap SidePanel/BtnOption");
			Do("tap Options(Clone)/BtnReset");
			// The reset button asks first; answering No leaves tutorial_vbutton at 1.
			Assert.Contains("Confirmation(Clone)/title: Reset Control Tutorial", Do("screen"));
			Do("tap BtnNo");
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_vbutton", 0));
			Do("tap Options(Clone)/BtnReset");
			Do("tap BtnYes");
			// Yes clears the flag, so the control steps run again in the next stage.
			Assert.Equal(0, (int)SecurePrefs.GetInt("tutorial_vbutton", 0));
			Do("tap Options(Clone)/BtnClose");
			Do("wait 1");
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			string screen = Until("Conversation(Clone)/Message: Zombies are coming to the gate!");
			// Exactly one conversation message is on screen, so the restarted module does not
			// stack a second one.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "Conversation\\(Clone\\)/Message"));
			Do("tap Conversation(Clone)/BtnNext");
			Do("tap Conversation(Clone)/BtnNext");
			Until("Highlight(Clone)/Label: Tap to walk right.");
		}

		[Fact]
		public void TheTemplesWheelWaitsBehindAPadlockThatOpensOnceWithInputBlockedAndStaysOpenAfterARestart()
		{
			HostRun.Start(root, true);
			Do("tap SidePanel/BtnTemple");
			Do("wait 2");
			// On a first run the wheel carries a padlock and taps on it are dropped.
			Assert.Contains("MenuHub/BtnFortuneWheel/Lock: Locked", Do("screen"));
			Assert.StartsWith("dropped", Do("tap MenuHub/BtnFortuneWheel"));

			// Finishing the first run is what starts the padlock's opening.
			SecurePrefs.SetInt("tutorial_firstrun", 1);
			Do("wait 0.1");
			// During the opening the UI blocker is up and the lock reports Unlocked.
			Assert.True(UIController.Instance.blocker != null);
			Assert.Equal(UILock.LockStatus.Unlocked, UILock.CheckStatus("lock_fortune_wheel"));
			Do("wait 1.5");
			Assert.DoesNotContain("BtnFortuneWheel/Lock", Do("screen"));
			Assert.True(UIController.Instance.blocker == null);
			// After 1.5 s the lock is gone, the blocker cleared and the lock recorded as
			// Displayed.
			Assert.Equal(UILock.LockStatus.Displayed, UILock.CheckStatus("lock_fortune_wheel"));

			RestartToTemple(root);
			// After a restart the padlock stays open and the wheel takes taps at once.
			Assert.DoesNotContain("BtnFortuneWheel/Lock", Do("screen"));
			Assert.True(UIController.Instance.blocker == null);
			Assert.StartsWith("tapped", Do("tap MenuHub/BtnFortuneWheel"));
		}

		[Fact]
		public void TheFirstChestIsFreeAndRiggedTheFirstFuseFreeAndTheFirstSpinHighlightedOnceAndNotAgainAfterARestart()
		{
			HostRun.Start(root);
			Do("tap SidePanel/BtnTemple");
			Do("wait 2");
			Do("tap MenuHub/BtnShop");
			Do("tap Shop(Clone)/TabChest");
			Do("tap Shop(Clone)/BtnPandora");
			// The Pandora chest is opened and declined with No first, leaving the normal chest as
			// the first one taken.
			Do("tap BtnNo");
			Do("tap Shop(Clone)/BtnNormal");
			Assert.Contains("OpenChestNormal(Clone)/Name: Helm of Ares", Do("screen"));
			// The first normal chest gives the Helm of Ares and leaves the coins at 0.
			Assert.Equal(0, Store.coin);
			Assert.Equal(0, (int)SecurePrefs.GetInt("tutorial_chest", 0));
			Do("tap OpenChestNormal(Clone)/BtnClose");
			Do("wait 1");
			// tutorial_chest becomes 1 only after the chest view is closed and a second has
			// passed.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_chest", 0));
			Do("tap Shop(Clone)/BtnClose");
			Do("tap MenuHub/BtnCheat");
			Do("wait 1");
			Do("tap BtnGiveRelic1");
			Do("key escape");
			// The cheat menu gives a relic to fuse with; the escape key closes it.
			Do("wait 2");
			Do("tap MenuHub/BtnRelic");
			Do("wait 2");
			// Each tap is followed by a one-second wait so the relic menu can update before the
			// next.
			foreach (string tap in new[] { "Grid/00005", "Detail/BtnFuse", "Grid/00004" }) { Do("tap " + tap); Do("wait 1"); }
			Assert.Contains("FuseMenu/BtnConfirm/Price: Free", Do("screen"));
			Do("tap FuseMenu/BtnConfirm");
			Do("wait 3");
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_fuse", 0));
			// The first fuse is priced Free and leaves the coins at 0.
			Assert.Equal(0, Store.coin);
			// Clearing tutorial_spin brings the spin highlight back after the restart.
			SecurePrefs.SetInt("tutorial_spin", 0);

			RestartToTemple(root);
			Do("tap MenuHub/BtnShop");
			Do("tap Shop(Clone)/TabChest");
			Do("tap Shop(Clone)/BtnNormal");
			// After the restart a normal chest asks for 1,000 coins instead of opening free.
			Assert.Contains("GemConfirmation(Clone)/coin: 1,000", Do("screen"));
			Do("tap GemConfirmation(Clone)/BtnNo");
			Do("tap Shop(Clone)/BtnClose");

			Do("tap MenuHub/BtnFortuneWheel");
			Until("Highlight(Clone)/Label: Fling the wheel to spin it!");
			Do("drag Wheel 100 0 0 -100");
			Do("wait 8");
			// After the fling and an eight-second spin the highlight is gone and tutorial_spin is
			// set.
			Assert.DoesNotContain("Highlight(Clone)", Do("screen"));
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_spin", 0));
		}

		[Fact]
		public void AChestWonInAStageOpensRiggedInTheWinDialogWhileTheFirstChestsModuleIsNotDone()
		{
			HostRun.Start(root);
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			// A normal chest picked up as the stage goes.
			HostRun.FightToTheEnd(screen => RecordMonitor.record.collectedItems["chest_normal"] = 1);
			Do("wait 5");
			// With the first chest's module not done, the chest from the stage gives exactly one
			// relic, id 30 at one star.
			RelicInventorySlot slot = Assert.Single(PlayerDataManager.Instance.GetAllRelicSlot());
			Assert.Equal(30, slot.GetRelic().id);
			Assert.Equal(1, slot.star);
		}

		[Fact]
		public void OnlyTheRefillAfterTheFirstLackOfStaminaIsFree()
		{
			HostRun.Start(root, true);
			// Spending 5 stamina empties it, as the later "5/5" reading shows.
			CharacterManager.UseStamina(CharacterManager.selectedCharacter, 5);
			// Before the first lack of stamina a refill costs its gems (none here).
			Do("wait 1");
			Do("tap CharacterPanel/BtnSpeedUp");
			Do("tap SpeedUp(Clone)/BtnGem");
			Assert.Contains("You need more gems. Visit the shop?", Do("screen"));
			Do("tap BtnNo");
			Do("tap SpeedUp(Clone)/BtnClose");
			Do("tap BtnLevelSelect");
			Do("wait 1");
			// With no stamina the level select asks for a refill, and its OK button takes the tap.
			Assert.Contains("You need to refill your stamina first", Do("screen"));
			Assert.StartsWith("tapped", Do("tap BtnOk"));
			Do("tap CharacterPanel/BtnSpeedUp");
			Do("tap SpeedUp(Clone)/BtnGem");
			Do("wait 1");
			Assert.Contains("CharacterPanel/BtnSpeedUp/Stamina: 5/5", Do("screen"));
			// The refill after that first lack costs no gems, fills stamina to 5/5 and sets
			// tutorial_speedup.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_speedup", 0));
			CharacterManager.UseStamina(CharacterManager.selectedCharacter, 5);
			Do("wait 1");
			Do("tap CharacterPanel/BtnSpeedUp");
			Do("tap SpeedUp(Clone)/BtnGem");
			Do("wait 1");
			// The next lack of stamina asks for gems again.
			Assert.Contains("You need more gems. Visit the shop?", Do("screen"));
		}

		[Fact]
		public void TheTrialModuleEndsOnceTheCharacterMenuHasClosed()
		{
			HostRun.Start(root);
			Do("tap CharacterPanel/BtnCharacter");
			Do("wait 1");
			// The trial module is not done while the character menu is open.
			Assert.Equal(0, (int)SecurePrefs.GetInt("tutorial_trial", 0));
			Do("tap 01.Ariadne/Btn");
			Do("tap Character/BtnTry");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			// Trying Ariadne and starting her stage closes the menu, which completes
			// tutorial_trial.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_trial", 0));
		}

		[Fact]
		public void WithTheTouchSchemeTheTouchModuleAsksFirstShowsItsModalOnceUntilAPressThenPraisesTheFirstBounceWithTheScreenBlocked()
		{
			HostRun.Start(root);
			SecurePrefs.SetInt("tutorial_touch", 0);
			Do("tap SidePanel/BtnOption");
			// Switching to the touch scheme is what makes the touch module run in the next stage.
			Do("tap Options(Clone)/ToggleTouch");
			Do("tap Options(Clone)/BtnClose");
			Do("wait 1");
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Until("Confirmation(Clone)/message: See how to play by touch?");
			Do("tap BtnYes");
			Do("wait 1");
			// Exactly one modal label shows after answering Yes, and a press and release on
			// MainInput dismisses it.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(Do("screen"), "TouchModal\\(Clone\\)/Label"));
			Do("press MainInput");
			Do("release MainInput");
			Assert.DoesNotContain("TouchModal", Do("screen"));
			// Tapping MainInput twice every half second until the praise label appears brings on a
			// bounce.
			Until("LevelLabel(Clone)/Label: Well done! You can play by touch.", "repeat 2 tap MainInput; wait 0.5");
			Assert.NotNull(GameObject.Find("Blocker(Clone)"));
			// While the praise shows, the blocker covers the screen and tutorial_touch is still 0.
			Assert.Equal(0, (int)SecurePrefs.GetInt("tutorial_touch", 0));
			Do("wait 3");
			Assert.Null(GameObject.Find("Blocker(Clone)"));
			// Three seconds later the blocker is gone and tutorial_touch is 1.
			Assert.Equal(1, (int)SecurePrefs.GetInt("tutorial_touch", 0));
		}
	}
}
