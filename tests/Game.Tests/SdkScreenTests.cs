/*
 * Opens the SDK's screens from the game's main menu with the host's `sdk` command. Each test then
 * taps through the screens and checks the screen text and the callback output. The constructor
 * prepares one run per test in a fixed order: it resets the host, points the data paths at this
 * test's root, marks the intro as viewed and saves that, then launches and reaches the main menu.
 * Only then does it capture the console. Dispose restores the console before ending the run. The
 * leaderboard test briefly stops the REST server and restarts it from the seed file.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The SDK's screens, opened with the host's `sdk` command from the game's start, as the README's example does.
	public class SdkScreenTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "sdkscreen-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Collects everything written to the console after the constructor; the SDK's callback
		/// lines are asserted from here.
		/// </summary>
		readonly StringWriter callbacks = new StringWriter();
		readonly TextWriter console = Console.Out;

		public SdkScreenTests()
		{
			HostRun.Fresh();
			// The data paths are set before the pref is written so that it lands in this test's
			// root. Save stores it before Launch reads it.
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			SecurePrefs.SetInt("intro_viewed", 1);
			SecurePrefs.Save();
			HostRun.Launch(root);
			HostRun.ToMainMenu();
			// The console is redirected only after the launch, so startup output stays out of
			// callbacks; the alert test expects it to be empty.
			Console.SetOut(callbacks);
		}

		public void Dispose()
		{
			Console.SetOut(console);
			HostRun.End(root);
		}

		static string Do(string line) { return HostRun.Do(line); }

		[Fact]
		public void ToastShowsEachMessageInTurnAlertRunsItsCallbackOnOkAndACrashIsReported()
		{
			// The | separates two toasts shown in turn. Each has left the screen after 3 game
			// seconds, and the toast is gone after both.
			Do("sdk ShowToast \"Welcome back|Your chest is ready\"");
			Assert.Contains("TT Toast(Clone)/Message: Welcome back", Do("screen"));
			Do("wait 3");
			Assert.Contains("TT Toast(Clone)/Message: Your chest is ready", Do("screen"));
			Do("wait 3");
			Assert.DoesNotContain("TT Toast", Do("screen"));

			Do("sdk ShowAlert \"Server is busy\"");
			Assert.Contains("TT Alert(Clone)/Message: Server is busy", Do("screen"));
			// The alert's callback fires only on OK, not when the alert opens.
			Assert.Equal("", callbacks.ToString());
			Do("tap TT Alert(Clone)/BtnOK");
			Assert.Contains("callback of ShowAlertSignal", callbacks.ToString());
			Assert.DoesNotContain("TT Alert", Do("screen"));

			Assert.Contains("the crash reporter recorded: InvalidOperationException: Non-fatal", Do("sdk ForceAppCrash"));
		}

		[Fact]
		public void ScoresOfTwoPlayersAreRankedPerTimeFrameAndAServerDownShowsTheFailure()
		{
			const string board = "5b0000000000000000000001";
			Do("sdk ShowView LEADERBOARD");
			foreach (string player in new[] { "ann 1200", "bob 1500" })
			{
				Do("sdk LoginFentaza " + player.Split(' ')[0] + "@example.com");
				Do("sdk SubmitScore " + board + " " + player.Split(' ')[1]);
			}
			// Both submissions must report success, one callback line per player.
			Assert.Equal(2, Regex.Matches(callbacks.ToString(), "callback of SubmitScoreSignal: True").Count);

			Do("sdk GetGlobalLeaderboard " + board + " AllTime");
			// All-time ranks by score descending, with an existing 900 entry below the two new
			// scores. The weekly board keeps the 1200 score but not that entry.
			Assert.Matches("Name: bob\\n.*Score: 1500\\n.*Name: Ann\\n.*Score: 1200\\n.*Name: Zed\\n.*Score: 900", Do("screen"));
			Do("sdk GetGlobalLeaderboard " + board + " Weekly");
			string weekly = Do("screen");
			Assert.Contains("Score: 1200", weekly);
			Assert.DoesNotContain("Zed", weekly);

			RestServer.Stop();
			// The finally block restarts the server from the seed file even if the command throws,
			// so later tests find it running.
			try { Do("sdk GetGlobalLeaderboard " + board + " Weekly"); }
			finally { RestServer.Start(Path.Combine(AppContext.BaseDirectory, "assets", "RestServer", "seed.json")); }
			Assert.Contains("TT Alert(Clone)/Message: The leaderboard could not be loaded.", Do("screen"));
		}

		[Fact]
		public void TheInboxListsMatchRewardAndRequestAndAFulfilledRequestLeavesIt()
		{
			Do("sdk LoginFentaza ann@example.com");
			Do("sdk ShowView NOTIFICATION");
			Do("sdk RequestNotification 5b0000000000000000000001");
			// The inbox lists its three entries in this order; the third one is the request.
			Assert.Matches("Main/Description: Highest Score\\n(.*\\n)*.*Main/Title: Zombie T-Shirt\\n(.*\\n)*.*Main/Description: Extra Life", Do("screen"));

			// #3 picks the third Item(Clone). Fulfilling it shows a sent toast and removes the
			// request from the list.
			Do("tap Item(Clone)/Main#3");
			Do("tap Item(Clone)/BtnA#3");
			string screen = Do("screen");
			Assert.Contains("TT Toast(Clone)/Message: The item has been sent.", screen);
			Assert.DoesNotContain("Extra Life", screen);
			// After reloading, turning down the third item is answered with a failure message.
			Do("sdk RequestNotification 5b0000000000000000000001");
			Do("tap Item(Clone)/Main#3");
			Do("tap Item(Clone)/BtnB#3");
			Assert.Contains("The request could not be turned down.", Do("screen"));
		}

		[Fact]
		public void LoginModalsMoveAndCancelAndAStartedMatchIsCreatedAndShownToPlay()
		{
			Do("sdk ShowView LEADERBOARD");
			Do("tap BtnEmail");
			Do("tap BtnSignUp");
			Assert.Contains("TT SignUp Fentaza(Clone)/Title: Sign up", Do("screen"));
			// Closing the sign-up modal closes the whole SDK canvas, and IsFentazaShown turns
			// false.
			Do("tap TT SignUp Fentaza(Clone)/BtnClose");
			Assert.DoesNotContain("Fentaza SDK(Clone)/Canvas/", Do("screen"));
			Assert.False(Fentaza.Framework.FentazaSDK.IsFentazaShown);

			Do("sdk LoginFentaza ann@example.com");
			// An open match whose defender has 900 points. Starting it closes the start modal and
			// opens the play screen with both scores at 0.
			string open = "sdk ShowMatchModal START_MATCH {\"_id\":\"0\",\"attacker\":{\"_id\":\"5a0000000000000000000002\",\"name\":\"Ann\"},\"defender\":{\"_id\":\"5a0000000000000000000001\",\"name\":\"Zed\"},"
				+ "\"attackerScore\":0,\"defenderScore\":900,\"leaderboard\":{\"_id\":\"5b0000000000000000000001\",\"name\":\"Highest Score\"},\"status\":\"open\"}";
			Do(open);
			Assert.Contains("TT Start Match(Clone)/Defender/Score: 900", Do("screen"));
			Do("tap BtnStart");
			string screen = Do("screen");
			Assert.DoesNotContain("TT Start Match", screen);
			Assert.Matches("TT Play Match\\(Clone\\)/Attacker/Name: Ann\\n.*Score: 0\\n.*Defender/Name: Zed\\n.*Defender/Score: 0", screen);
		}

		[Fact]
		public void ARewardSentByPostIsRedeemedToAnAddressAndClaimedPayingItsPrice()
		{
			Do("sdk LoginFentaza ann@example.com");
			Do("sdk CreateAddress {\"address1\":\"1 Main Street\",\"city\":\"Springfield\",\"country\":\"US\"}");
			Do("sdk ShowView REWARD");
			Do("tap TabBeautyFashion");
			Do("tap Reward Card(Clone)");
			Do("tap BtnRedeem");
			// The address is shown with its fields joined by commas; fields left unset appear as
			// blanks between them.
			Assert.Contains("Address(Clone)/Text: 1 Main Street, , Springfield, , US", Do("screen"));
			// BtnUse#1 picks the first listed address. Claiming marks the reward Claimed, and the
			// header then shows 700 credits.
			Do("tap BtnUse#1");
			Do("tap BtnClaim");
			string screen = Do("screen");
			Assert.Contains("Claim/Content/Name: Zombie T-Shirt", screen);
			Assert.Contains("Claim/Content/Status: Claimed", screen);
			Do("tap BtnBack");
			Assert.Contains("Header/Credits: 700", Do("screen"));
		}

		[Fact]
		public void APendingRewardInTheHistoryIsClaimedToTheAddressPicked()
		{
			Do("sdk LoginFentaza ann@example.com");
			Do("sdk CreateAddress {\"address1\":\"1 Main Street\"}");
			Do("sdk ShowView REWARD");
			Do("tap BtnHistory");
			Do("tap History Card(Clone)");
			// The pending reward is taken from the history. Claiming it to the first address turns
			// it Claimed.
			Assert.Contains("Claim/Content/Status: Pending", Do("screen"));
			Do("tap BtnClaim");
			Do("tap BtnUse#1");
			Assert.Contains("Claim/Content/Status: Claimed", Do("screen"));
		}

		[Fact]
		public void AnAddressTypedIntoTheCardIsCreatedAndTheRewardRedeemedToIt()
		{
			Do("sdk LoginFentaza ann@example.com");
			Do("sdk ShowView REWARD");
			Do("tap TabBeautyFashion");
			Do("tap Reward Card(Clone)");
			Do("tap BtnRedeem");
			Do("type Address1 \"1 Main Street\"");
			Do("type City Springfield");
			// BtnNew creates the typed address, and the reward stays Pending until it is claimed
			// from the history.
			Do("tap BtnNew");
			Assert.Contains("Claim/Content/Status: Pending", Do("screen"));
			Do("tap BtnBack");
			Do("tap History Card(Clone)");
			Do("tap BtnClaim");
			// Only two fields were typed, so the rest show as blanks, including trailing ones.
			Assert.Contains("Address(Clone)/Text: 1 Main Street, , Springfield, , , ", Do("screen"));
		}

		[Fact]
		public void AChosenAddressIsEditedInTheCardKeepingItsIdAndTheRewardClaimedToIt()
		{
			Do("sdk LoginFentaza ann@example.com");
			Do("sdk CreateAddress {\"address1\":\"1 Main Street\",\"city\":\"Springfield\"}");
			Do("sdk ShowView REWARD");
			Do("tap BtnHistory");
			Do("tap History Card(Clone)");
			Do("tap BtnClaim");
			Do("tap BtnEdit");
			Do("type City \"Capital City\"");
			// Saving the edit also claims the reward.
			Do("tap BtnSave");
			Assert.Contains("Claim/Content/Status: Claimed", Do("screen"));
			Do("tap BtnBack");
			Do("tap BtnCatalogue");
			Do("tap TabBeautyFashion");
			Do("tap Reward Card(Clone)");
			Do("tap BtnRedeem");
			string screen = Do("screen");
			Assert.Contains("Address(Clone)/Text: 1 Main Street, , Capital City, , , ", screen);
			// The catalogue lists the edited address exactly once, so the edit kept the same
			// address rather than adding a new one.
			Assert.Single(Regex.Matches(screen, "Address\\(Clone\\)/Text"));
		}
	}
}
