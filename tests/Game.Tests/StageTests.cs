/*
 * Plays whole stages through HostRun's text commands. Do sends one line such as "tap X", "wait N",
 * "screen" or "field" and returns the host's text dump, and the assertions match substrings of
 * that dump. Launch starts the host in a per-test temporary folder that Dispose passes to
 * HostRun.End, and PlayStage0 is the shared route from the main menu into stage 0. After driving
 * the UI, the tests read static game state (CharacterManager, Store, RecordMonitor, StageManager)
 * directly to check what a run spent, earned and saved. Launch must come before any Do, and waits
 * give loads and dialogs time to appear before a dump is read.
 */
using System;
using System.IO;
using System.Reflection;
using Fentaza.Framework;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Playing a stage from the start: level select, the fight, pause, dying, the game-over dialog and what it saves, driven by the host's typed commands.
	public class StageTests : IDisposable
	{
		/// <summary>
		/// Each test instance gets its own GUID-named folder, which is handed to HostRun.Start and
		/// later to HostRun.End.
		/// </summary>
		readonly string root = Path.Combine(Path.GetTempPath(), "stage-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			HostRun.End(root);
		}

		// The start as Program.Main does it, with the intro seen and (unless firstRun) the tutorials done, up to the main menu with the news closed.
		void Launch(bool firstRun = false)
		{
			HostRun.Start(root, firstRun);
		}

		/// <summary>
		/// Sends one command line to the running host and returns its text reply.
		/// </summary>
		static string Do(string line) { return HostRun.Do(line); }

		// Stage 0 from the level select, as the selected hero.
		static string PlayStage0()
		{
			Do("tap BtnLevelSelect");
			// Confirms the level select opened on stage 0 before Play is tapped, so every caller
			// really starts The Gate.
			Assert.Contains("LevelSelect(Clone)/stageName: The Gate", Do("screen"));
			Do("tap LevelSelect(Clone)/BtnPlay");
			// Waits before the dump so the stage has finished loading and the in-game HUD is up.
			Do("wait 4");
			return Do("screen");
		}

		[Fact]
		public void LevelSelectStartsAStageForItsStaminaAndRefusesOneWithout()
		{
			Launch();
			Do("tap BtnLevelSelect");
			string screen = Do("screen");
			Assert.Contains("LevelSelect(Clone)/stageName: The Gate", screen);
			Assert.Contains("LevelSelect(Clone)/stageCost: 1", screen);
			Do("tap LevelSelect(Clone)/BtnNext");
			Assert.Contains("LevelSelect(Clone)/stageName: Trial of Olympus", Do("screen"));
			Do("tap LevelSelect(Clone)/BtnPrevious");
			Assert.Contains("LevelSelect(Clone)/stageName: The Gate", Do("screen"));
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			screen = Do("screen");
			Assert.Contains("menu: InGameMenu", screen);
			Assert.Contains("InGameMenu/Hp: 100/100", screen);
			// Stamina starts full at 5 (the character panel shows 5/5 in StartTests) and the stage
			// costs 1, so one play leaves 5 − 1 = 4.
			Assert.Equal(4, CharacterManager.GetStamina(CharacterManager.selectedCharacter));

			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 3");
			Do("tap BtnMain");
			Do("wait 3");
			// Spending the remaining 4 empties stamina, so the next Play is refused with a message
			// and the main menu stays up.
			CharacterManager.UseStamina(CharacterManager.selectedCharacter, 4);
			Do("tap BtnLevelSelect");
			Do("tap LevelSelect(Clone)/BtnPlay");
			screen = Do("screen");
			Assert.Contains("Not enough stamina", screen);
			Assert.Contains("menu: MainMenu", screen);
		}

		[Fact]
		public void BeforeTheFirstRunTutorialIsDoneTheLevelSelectButtonPlaysStage0AtOnce()
		{
			// With firstRun the first-run tutorial is not done, so BtnLevelSelect skips the level
			// select and plays stage 0 at once.
			Launch(true);
			Do("tap BtnLevelSelect");
			Do("wait 4");
			string screen = Do("screen");
			Assert.Contains("menu: InGameMenu", screen);
			Assert.DoesNotContain("LevelSelect(Clone)", screen);
			Assert.Equal(0, StageManager.playedStage.id);
		}

		[Theory]
		[InlineData(0, "Hoplite")]
		[InlineData(1, "Archer")]
		[InlineData(2, "Oracle")]
		public void EachHeroChosenInTheCharacterMenuFightsTheWavesWithTheButtonsAndWinsStage0(int hero, string prefab)
		{
			Launch();
			// 500 gems let the test buy heroes 1 and 2 in the character menu; hero 0 is already
			// owned, so it skips the buy step.
			Store.AddGem(500);
			Do("tap CharacterPanel/BtnCharacter");
			Do("wait 2");
			// The character button's path is the id as two digits, a dot and the hero's name; for
			// example, id 2 gives "02.<name>/Btn".
			Do("tap " + CharacterManager.GetCharacter(hero).id.ToString("00") + "." + CharacterManager.GetCharacter(hero).name + "/Btn");
			Do("wait 1");
			if (hero > 0)
			{
				Do("tap Character/BtnBuy");
				Do("tap BtnYes");
				Do("wait 1");
			}
			Do("tap Character/BtnPlay");
			Assert.Contains("LevelSelect(Clone)/stageName: The Gate", Do("screen"));
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			Assert.Equal(hero, CharacterManager.selectedCharacter.id);
			// The hero built from this row's prefab starts the fight at x=0.0 in the field dump.
			Assert.Contains("hero " + prefab + "(Clone) x=0.0", Do("field"));
			bool combo = false, skill = false, waves = false;
			// FightToTheEnd passes each screen dump it takes to the lambda, so each flag records
			// whether a combo count of 1-9, the skill button or the 5/5 waves line ever appeared
			// during the run.
			string end = HostRun.FightToTheEnd(s =>
			{
				combo |= System.Text.RegularExpressions.Regex.IsMatch(s, "InGameMenu/Combo/Count: [1-9]");
				skill |= s.Contains("SkillBtn\n");
				waves |= s.Contains("Waves: 5/5 waves");
			});
			Assert.True(combo && skill && waves);
			Assert.Contains("WinDialog(Clone)/Title: Stage clear!", end);
			Assert.True(RecordMonitor.record.totalZombiesKilled >= 8);
			Assert.True(RecordMonitor.coinCollected > 0);
		}

		[Fact]
		public void WithTheTouchSchemeTheHeroWalksWhileHeldStrikesOnATapAndJumpsOnATapAbove()
		{
			Launch();
			Do("tap SidePanel/BtnOption");
			// Switching to the touch scheme and closing the options makes stage 0's HUD expose the
			// single MainInput area.
			Do("tap ToggleTouch");
			Do("tap Options(Clone)/BtnClose");
			Assert.Contains("button UI Root/Touch(Clone)/MainInput", PlayStage0());
			Transform hero = GameController.Instance.player.transform;
			// Holding at the low-x point (100,100) for one second walks the hero from its x=0
			// start to below x=-2.
			Do("press MainInput 100 100");
			Do("wait 1");
			Do("release MainInput 100 100");
			Assert.True(hero.position.x < -2f);
			// A tap at a high x starts an attack, which shows on the first line of the field dump.
			Do("tap MainInput 900 100");
			Assert.Contains("attack", Do("field").Split('\n')[0]);
			Do("wait 1");
			// A tap higher up (y=600) makes the hero jump, and 0.1 s later it is above y=0.5.
			Do("tap MainInput 900 600");
			Do("wait 0.1");
			Assert.True(hero.position.y > 0.5f);
		}

		[Theory]
		[InlineData(1, "Villager")]
		[InlineData(2, "")]
		[InlineData(3, "")]
		public void TheOtherShippedStagesStartWithTheirModesProgressOnTheHUD(int stage, string npc)
		{
			Launch();
			// Unlocks stages 1 through stage so that the level select can reach the stage under
			// test.
			for (int i = 1; i <= stage; i++) PlayerDataManager.Instance.UnlockStage(i);
			Do("tap BtnLevelSelect");
			// Pressing Next stage times moves the selection from stage 0 to the stage under test;
			// for stage 2 that is two presses.
			for (int i = 0; i < stage; i++) Do("tap LevelSelect(Clone)/BtnNext");
			Assert.Contains("stageName: " + StageManager.GetStage(stage).name, Do("screen"));
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 6");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			// The HUD must show the running mode's own completionString, read from the live
			// GameController.
			Assert.Contains(GameController.Instance.completionString, Do("screen"));
			// An empty npc string skips the field check; only stage 1's row names an NPC.
			if (npc.Length > 0) Assert.Contains("npc " + npc, Do("field"));
		}

		[Fact]
		public void ZeusAndPoseidonButtonsSpendATokenAndStrikeTheZombies()
		{
			Launch();
			// One token of each blessing makes both HUD buttons start enabled with a count of 1.
			Store.Give("blessing_zeus", 1);
			Store.Give("blessing_poseidon", 1);
			string screen = PlayStage0();
			Assert.Contains("ZeusBtn/Count: 1", screen);
			Assert.DoesNotContain("ZeusBtn (disabled)", screen);
			Do("tap ZeusBtn");
			Do("wait 2");
			Assert.Equal(0, Store.GetBalance("blessing_zeus"));
			Assert.True(RecordMonitor.record.totalZombiesKilled > 0);
			// With its only token spent, the Zeus button shows as disabled.
			Assert.Contains("ZeusBtn (disabled)", Do("screen"));
			Do("wait 5");
			// The zombie count taken just before Poseidon is the baseline that its strike must
			// reduce.
			int zombies = Zombie.zombies.Count;
			Do("tap PoseidonBtn");
			Do("wait 2");
			Assert.Equal(0, Store.GetBalance("blessing_poseidon"));
			Assert.True(Zombie.zombies.Count < zombies);
		}

		[Fact]
		public void InAnEndlessRunZeusStrikesAndHadesRevivesTheirAnalyticsNamingTheEndlessStageAfterAStoryStageToo()
		{
			// Right after the start the stage played is none (it threw); after a story stage it was that stage.
			Launch();
			Store.Give("blessing_zeus", 1);
			Store.Give("blessing_hades", 1);
			PlayStage0();
			// Ends stage 0 from the pause menu and returns to the main menu; BtnPlay there then
			// starts the endless run, which is why analytics must name stage_endless and not the
			// story stage played before.
			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 3");
			Do("tap BtnMain");
			Do("wait 3");
			Do("tap BtnPlay");
			Do("wait 4");
			Do("tap ZeusBtn");
			Do("wait 2");
			Assert.True(RecordMonitor.record.totalZombiesKilled > 0);
			// Polls with up to 100 one-second waits until the death prompt (the BeforeEnd menu)
			// appears, stopping as soon as it does.
			for (int i = 0; i < 100 && !Do("screen").Contains("menu: BeforeEnd"); i++) Do("wait 1");
			Do("tap HadesRevive");

			Assert.Contains("menu: InGameMenu", Do("screen"));
			Assert.Equal(0, Store.GetBalance("blessing_hades"));
			string analytics = Do("analytics");
			// The analytics dump must name the endless stage for both the Zeus strike and the
			// Hades revive.
			Assert.Contains("action_special stage_name=stage_endless action_special_name=action_special_zeus", analytics);
			Assert.Contains("action_special stage_name=stage_endless action_special_name=action_special_hades", analytics);
		}

		[Fact]
		public void PauseStopsTheGameResumeOrTheBackKeyGoesOnAndEndingFromThePauseMenuLoses()
		{
			Launch();
			PlayStage0();
			Do("tap BtnPause");
			Assert.Contains("menu: PauseMenu", Do("screen"));
			// With timeScale at 0 the field is frozen, so the field dump is identical before and
			// after two seconds of waiting.
			Assert.Equal(0f, Time.timeScale);
			string field = Do("field");
			Do("wait 2");
			Assert.Equal(field, Do("field"));
			Do("tap BtnResume");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			Assert.Contains("hero Hoplite(Clone)", Do("field"));
			Assert.Equal(1f, Time.timeScale);
			// Escape toggles: in the game it opens the pause menu, and in the pause menu it
			// resumes.
			Do("key escape");
			Assert.Contains("menu: PauseMenu", Do("screen"));
			Do("key escape");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 3");
			string screen = Do("screen");
			Assert.Contains("menu: GameOverMenu", screen);
			Assert.Contains("LoseDialog(Clone)/Title: Defeated", screen);
		}

		[Fact]
		public void ADeadHeroIsRevivedFreeThenByHadesThenSkippingLoses()
		{
			Launch();
			SecurePrefs.SetInt("tutorial_revive", 0);
			// A free-revive chance of 1 makes the first death offer BtnFree for certain.
			StageGenerator.Instance.freeReviveChance = 1f;
			PlayStage0();
			string screen = "";
			for (int i = 0; i < 100 && !(screen = Do("screen")).Contains("menu: BeforeEnd"); i++) Do("wait 1");
			Assert.Contains("/Dialog/BtnFree", screen);
			Do("tap BtnFree");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			// After the free revive, the player's target is alive again.
			Assert.False(GameController.Instance.player.GetComponent<PlayerBehavior>().target.IsDead);

			for (int i = 0; i < 100 && !(screen = Do("screen")).Contains("menu: BeforeEnd"); i++) Do("wait 1");
			// The second death in the run no longer offers the free revive, only Hades.
			Assert.DoesNotContain("BtnFree", screen);
			Do("tap HadesRevive");
			Assert.Contains("menu: InGameMenu", Do("screen"));
			Assert.Equal(1, (int)((BasicGame)GameController.Instance).reviveCounter);

			for (int i = 0; i < 100 && !(screen = Do("screen")).Contains("menu: BeforeEnd"); i++) Do("wait 1");
			// After one Hades revive (reviveCounter at 1), the third prompt shows a Hades price of
			// 2.
			Assert.Contains("HadesRevive/Price: 2", screen);
			// Skipping the third prompt ends the run as a loss after the dialog's wait.
			Do("tap Dialog/BtnSkip");
			Do("wait 3");
			Assert.Contains("LoseDialog(Clone)/Title: Defeated", Do("screen"));
		}

		[Fact]
		public void TheGameOverDialogCountsUpGivesAndSavesTheRunAndAVideoDoublesTheCoins()
		{
			Launch();
			PlayStage0();
			string end = HostRun.FightToTheEnd();
			// The run's totals are read only after FightToTheEnd; the dialog labels format them
			// with thousand separators, so 1234 reads "1,234".
			int coins = RecordMonitor.coinCollected, exp = RecordMonitor.expGained, score = RecordMonitor.score;
			Assert.Contains("WinDialog(Clone)/Coins: " + coins.ToString("#,0"), end);
			Assert.Contains("WinDialog(Clone)/Score: " + score.ToString("#,0"), end);
			Assert.Contains("WinDialog(Clone)/ExpLabel: " + exp + "/100", end);
			Assert.Contains("HighScore/Label: High score!", end);
			// On a fresh save the coin balance equals exactly the coins from this run, which shows
			// the dialog paid them out.
			Assert.Equal(coins, Store.GetBalance("currency_coin"));
			Assert.Contains("WinDialog(Clone)/Gems: " + RecordMonitor.gemCollected, end);
			Assert.NotEmpty(RecordMonitor.record.collectedItems);
			foreach (var item in RecordMonitor.record.collectedItems)
				Assert.Equal((int)item.Value, Store.GetBalance(item.Key));
			Assert.Equal(exp, CharacterManager.GetExp(CharacterManager.selectedCharacter));
			Assert.Equal(score, (int)PlayerDataManager.Instance.totalRecord.score);
			Assert.True(StageManager.IsUnlocked(1));
			Do("wait 2");
			// Two seconds later, the unlockable with id 0 has saved its progress as this run's
			// zombie kills, read straight from the SQLite table.
			Assert.Equal(RecordMonitor.record.totalZombiesKilled, Convert.ToInt32(SQLite.ExecuteQuery("SELECT progress FROM unlockables WHERE id = 0")[0]["progress"]));

			// The video reward pays the run's coins once more, so both the balance and the label
			// become 2 × coins.
			Do("tap BtnDouble");
			Do("wait 2");
			Assert.Equal(2 * coins, Store.GetBalance("currency_coin"));
			Assert.Contains("WinDialog(Clone)/Coins: " + (2 * coins).ToString("#,0"), Do("screen"));
		}

		[Fact]
		public void ARunThatCompletesALevelShowsTheLevelUpAndPaysItsGems()
		{
			Launch();
			// Starting with 90 experience, a stage run pushes the total past the 100 shown in the
			// dialog's ExpLabel, completing a level.
			CharacterManager.AddExp(0, 90);
			PlayStage0();
			string end = HostRun.FightToTheEnd();
			Assert.Contains("WinDialog(Clone)/Level: 2", end);
			Assert.Contains("GemReward/Label: +5", end);
			// GetLevel returns 1 where the dialog shows Level: 2; the leftover experience is 90 +
			// gained − 100, so 25 gained leaves 15, and gems are the 5 level-up reward plus the
			// run's gems.
			Assert.Equal(1, CharacterManager.GetLevel(CharacterManager.selectedCharacter));
			Assert.Equal(90 + RecordMonitor.expGained - 100, CharacterManager.GetExp(CharacterManager.selectedCharacter));
			Assert.Equal(5 + RecordMonitor.gemCollected, Store.gem);
		}

		[Fact]
		public void RetryAndNextOpenTheLevelSelectAndMainGoesBackToTheMainMenu()
		{
			Launch();
			PlayStage0();
			Assert.Contains("Stage clear!", HostRun.FightToTheEnd());
			Do("tap BtnNext");
			// The Village's padlock opens first, input blocked meanwhile.
			Do("wait 1");
			// Next moves on to stage 1, The Village, which the win unlocked.
			Assert.Contains("LevelSelect(Clone)/stageName: The Village", Do("screen"));
			Do("tap LevelSelect(Clone)/BtnClose");
			// Retry reopens the level select on the stage just played, stage 0.
			Do("tap BtnRetry");
			Assert.Contains("LevelSelect(Clone)/stageName: The Gate", Do("screen"));
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			string screen = Do("screen");
			Assert.Contains("menu: InGameMenu", screen);
			Assert.DoesNotContain("WinDialog", screen);
			// Two plays of the cost-1 stage from a full 5 leave 3 stamina.
			Assert.Equal(3, CharacterManager.GetStamina(CharacterManager.selectedCharacter));
			Do("tap BtnPause");
			Do("tap BtnEnd");
			Do("wait 3");
			Do("tap BtnMain");
			Do("wait 3");
			Assert.Contains("menu: MainMenu", Do("screen"));
		}
	}
}
