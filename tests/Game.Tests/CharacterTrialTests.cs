/*
 * Tests a trial run of a locked hero on a new save, starting from the Character menu that the
 * constructor opens. The trial goes through level select and plays the Archer with a maximum of
 * 140 health and no god buttons. After BeforeEnd it comes back to the Character menu with the
 * first hero shown. The tried hero is still unowned afterwards, and the next normal play uses the
 * Hoplite again.
 */
using System;
using System.IO;
using Xunit;

namespace Game.Tests
{
	// Trying a locked hero (the Character menu's TryNow), played from the host's start on a new save.
	public class CharacterTrialTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "trial-" + Guid.NewGuid().ToString("N"));

		public CharacterTrialTests()
		{
			HostRun.Start(root);
			HostRun.Do("tap CharacterPanel/BtnCharacter");
			HostRun.Do("wait 1");
		}

		public void Dispose()
		{
			HostRun.End(root);
		}

		static string Do(string line) { return HostRun.Do(line); }

		[Fact]
		public void TryNowPlaysThePromotedHeroAtFullUpgradeThenGoesBackToTheCharacterMenuWithoutIt()
		{
			Do("tap 02.Zoe/Btn");
			// The reply to tapping a missing object contains "no active object", so 02.Zoe offers
			// no Try button.
			Assert.Contains("no active object", Do("tap Character/BtnTry"));
			Do("tap 01.Ariadne/Btn");
			Do("tap Character/BtnTry");
			Assert.Contains("LevelSelect(Clone)/stageName: The Gate", Do("screen"));
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			string screen = Do("screen");
			// Split into two checks so that any current health beginning with 1 over a maximum of
			// 140 passes.
			Assert.Contains("InGameMenu/Hp: 1", screen);
			Assert.Contains("/140", screen);
			Assert.DoesNotContain("ZeusBtn", screen);
			Assert.DoesNotContain("PoseidonBtn", screen);
			Assert.Contains("hero Archer(Clone)", Do("field"));
			bool beforeEnd = false;
			// Polls for up to 40 seconds until the Character menu returns, recording whether
			// BeforeEnd appeared on the way.
			for (int i = 0; i < 40 && !(screen = Do("screen")).Contains("menu: Character"); i++)
			{
				beforeEnd |= screen.Contains("menu: BeforeEnd");
				Do("wait 1");
			}
			Assert.True(beforeEnd);
			Do("wait 1");
			Assert.Contains("Character/Name: Leon", Do("screen"));
			Do("tap 01.Ariadne/Btn");
			// The trial did not buy the hero: its Buy button is still shown.
			Assert.Contains("Character/BtnBuy", Do("screen"));
			Do("tap 00.Leon/Btn");
			Do("tap Character/BtnPlay");
			Do("tap LevelSelect(Clone)/BtnPlay");
			Do("wait 4");
			Assert.Contains("hero Hoplite(Clone)", Do("field"));
		}
	}
}
