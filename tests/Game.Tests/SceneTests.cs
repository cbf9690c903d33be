/*
 * Starts scenes by name on a freshly reset host, each under its own temporary root. The scenes are
 * driven through their IMGUI buttons with `click`. Assertions read the `gui button`, `gui label`
 * and `log:` lines that `screen` prints. Click checks each click's reply before the next one, so a
 * missing button fails where it is clicked.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The SDK's demo program and the game's IMGUI test scenes, each started as `--scene NAME` starts it and driven with `click`.
	public class SceneTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "scene-" + Guid.NewGuid().ToString("N"));

		public void Dispose() { HostRun.End(root); }

		string Start(string scene)
		{
			// Fresh clears the state that an earlier test left in the host before the scene
			// launches.
			HostRun.Fresh();
			HostRun.Launch(root, scene);
			// The output of the first wait is returned so a caller can inspect what the scene
			// printed on start.
			return Do("wait 1");
		}

		static string Do(string line) { return HostRun.Do(line); }

		// Clicks each button in turn, then answers the screen the clicks led to.
		static string Click(params string[] buttons)
		{
			// Each click must answer "clicked NAME"; any other reply fails the test at that
			// button.
			foreach (string b in buttons) Assert.Equal("clicked " + b, Do("click " + b));
			Do("wait 1");
			return Do("screen");
		}

		[Fact]
		public void TheSdkDemoGoesThroughEveryViewAndBackToTheMainView()
		{
			Start("SdkDemo");
			string main = Do("screen");
			foreach (string view in new[] { "Advertisement", "Local Native Notification", "Push Notification", "Server Time", "Social Feature" })
				Assert.Contains("gui button " + view, main);

			// Caching and then checking shows the Interstitial Cached label. Showing the
			// interstitial removes it, and each ad's close or completion is logged.
			string ads = Click("Advertisement", "Cache Interstitial Ads", "Check Interstitial Ads");
			Assert.Contains("gui label Interstitial Cached", ads);
			ads = Click("Show Interstitial Ads", "Show Banner Ads", "Destroy Banner Ads", "Show Video Ads");
			Assert.DoesNotContain("Interstitial Cached", ads);
			Assert.Contains("log: ========= Close Interstitial =========", ads);
			Assert.Contains("log: ========= Close Banner =========", ads);
			Assert.Contains("log: ========= Complete Video =========", ads);

			Click("Goto Main View", "Local Native Notification", "Create Standard Native Local Notification", "Create Scheduled Native Local Notification");
			// The `notification` command taps a notification that is still scheduled, or reports
			// none. After the two cancels, both ids are reported as no longer scheduled.
			Assert.StartsWith("tapped notification 1", Do("notification 1"));
			Assert.Contains("gui label Notification Message : On Native Notification Clicked : STANDARD", Do("screen"));
			Click("Cancel Scheduled Native Local Notification");
			Assert.Equal("no scheduled notification 2", Do("notification 2"));
			Click("Cancel All Scheduled Native Local Notification");
			Assert.Equal("no scheduled notification 1", Do("notification 1"));

			Assert.Contains("log: [Fentaza] [Push] Registered : False", Click("Goto Main", "Push Notification", "Register Push Notification"));

			// The daily reset logged is the end of the current UTC day: tomorrow's UTC midnight
			// minus one tick, formatted with DateTime's default ToString.
			string time = Click("Goto Main", "Server Time", "Get Server Time", "Get Daily Reset");
			Assert.Contains("log: End Of Day : " + DateTime.UtcNow.Date.AddDays(1).AddTicks(-1), time);

			string social = Click("Goto Main", "Social Feature", "Post Text to Facebook", "Invite Facebook Friend");
			Assert.Contains("log: Post Failed", social);
			Assert.Contains("log: On Invite Completed", social);

			// Goto Main brings back the main view's buttons, after which no Goto Main button is
			// left to click.
			Assert.Contains("gui button Social Feature", Click("Goto Main"));
			Assert.StartsWith("no IMGUI button", Do("click Goto Main"));
		}

		[Fact]
		public void TheTestSceneShowsEachSecuredValueAndItsPrefsAfterEachPress()
		{
			Start("Test");
			// One press of each ++ button. The secured integer reads 601 while the unsecured one
			// still reads 500.
			string screen = Click("securedInteger++", "securedFloat++", "securedString++", "securedPrefsString++", "unSecuredPrefsString++");
			Assert.Contains("gui label securedInteger: 601", screen);
			Assert.Contains("gui label unSecuredInteger: 500", screen);
			Assert.Contains("gui label securedFloat: 2.6", screen);
			Assert.Contains("gui label securedString: secureString1", screen);
			Assert.Contains("gui label securedPrefsString: +", screen);
			Assert.Contains("gui label unSecuredPrefsString: +", screen);
		}

		[Fact]
		public void SampleUiShowsTheDeviceAndTheLocaleTheAndroidBridgeAnswers()
		{
			// The startup output and the screen are joined so that labels printed at either time
			// are found.
			string screen = Start("SampleUI") + Do("screen");
			Assert.Contains("gui label Device Name: " + SystemInfo.deviceName, screen);
			Assert.Contains("gui label Processor Count: " + Environment.ProcessorCount, screen);
			// The unique id must be 32 lowercase hex characters, and the language a two-letter
			// lowercase code.
			Assert.Matches("gui label Unique Id: [0-9a-f]{32}", screen);
			Assert.Matches("gui label Language: [a-z]{2}", screen);
		}

		[Fact]
		public void ThePrdTesterHitRateComesToItsChance()
		{
			Start("PRDTester");
			// The first call drains older log lines, so the second returns only lines from the
			// 100-second run. The last line ending in % holds the latest rate, parsed with the
			// invariant culture.
			Debug.TakeRecent();
			Do("wait 100");
			float rate = float.Parse(Debug.TakeRecent().FindLast(l => l.EndsWith("%")).TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture);
			Assert.InRange(rate, 22f, 28f);
		}
	}
}
