using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The SDK's screens, opened with the host's `sdk` command from the game's start, as the README's example does.
	public class SdkScreenTests : IDisposable
	{
		readonly string root = Path.Combine(Path.GetTempPath(), "sdkscreen-" + Guid.NewGuid().ToString("N"));
		readonly StringWriter callbacks = new StringWriter();
		readonly TextWriter console = Console.Out;

		public SdkScreenTests()
		{
			HostRun.Fresh();
			Application.SetDataPaths(Path.Combine(root, "persistent"), Path.Combine(root, "streaming"));
			SecurePrefs.SetInt("intro_viewed", 1);
			SecurePrefs.Save();
			HostRun.Launch(root);
			HostRun.ToMainMenu();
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
			Do("sdk ShowToast \"Welcome back|Your chest is ready\"");
			Assert.Contains("TT Toast(Clone)/Message: Welcome back", Do("screen"));
			Do("wait 3");
			Assert.Contains("TT Toast(Clone)/Message: Your chest is ready", Do("screen"));
			Do("wait 3");
			Assert.DoesNotContain("TT Toast", Do("screen"));

			Do("sdk ShowAlert \"Server is busy\"");
			Assert.Contains("TT Alert(Clone)/Message: Server is busy", Do("screen"));
			Assert.Equal("", callbacks.ToString());
			Do("tap TT Alert(Clone)/BtnOK");
			Assert.Contains("callback of ShowAlertSignal", callbacks.ToString());
			Assert.DoesNotContain("TT Alert", Do("screen"));

			Assert.Contains("the crash reporter recorded: InvalidOperationException: Non-fatal", Do("sdk ForceAppCrash"));
		}
	}
}
