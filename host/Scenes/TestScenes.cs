using com.fentaza.sdk.demo;
using UnityEngine;

namespace Host
{
	// The scenes that `--scene NAME` loads instead of the game's first one: the SDK's demo program (with the SDK's root) and the game's IMGUI test scenes.
	public static partial class Boot
	{
		static void RegisterTestScenes()
		{
			Application.RegisterScene("SdkDemo", SdkDemoScene);
			Application.RegisterScene("Test", () => new GameObject("Test").AddComponent<Test>());
			Application.RegisterScene("SampleUI", () => new GameObject("SampleUI").AddComponent<SampleUI>());
			Application.RegisterScene("PRDTester", () => new GameObject("PRDTester").AddComponent<PRDTester>().chance = 25);
		}

		// The SDK's store starts with the game's store assets, which read the data file.
		static void SdkDemoScene()
		{
			SQLite.OpenAtPersistent("base_data.db");
			Object.Instantiate(sdk);
			GameObject demo = new GameObject("Demo");
			demo.AddComponent<DemoViewManager>();
			demo.AddComponent<MainDemoView>();
			demo.AddComponent<AdsDemoView>();
			demo.AddComponent<NativeNotificationDemoView>();
			demo.AddComponent<PushNotificationDemoView>();
			demo.AddComponent<ServerTimeDemoView>();
			demo.AddComponent<SocialDemoView>();
		}
	}
}
