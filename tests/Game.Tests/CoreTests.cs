/*
 * Checks small engine-level components on an engine reset before every test: menu mapping on a
 * cloned template, delayed scene change, SendOn at start, a long press under frozen time, and time
 * scale restored on destroy. The assembly attribute turns off parallel runs for every test class
 * in this assembly, because they share static engine state, the application data paths and the
 * hosted game.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public class CoreTests
	{
		public CoreTests()
		{
			Engine.Reset();
		}

		[Fact]
		public void MenuGroupMapsTheChildrenOfItsCloneAtInstantiate()
		{
			GameObject template = Prefab.Create("Menus");
			template.AddComponent<MenuGroup>();
			Prefab.Child(template, "Main").AddComponent<MenuGroupMember>();
			Prefab.Child(template, "Shop").AddComponent<MenuGroupMember>();
			Prefab.Child(template, "Decoration");

			// Only children carrying MenuGroupMember are mapped, in child order, and they are
			// looked up on the clone; a plain child such as Decoration gives null.
			MenuGroup group = ((GameObject)Object.Instantiate(template)).GetComponent<MenuGroup>();

			Assert.Equal(new[] { "Main", "Shop" }, group.Keys);
			Assert.Same(group.transform.Find("Shop").gameObject, group["Shop"]);
			Assert.Null(group["Decoration"]);
			Assert.Equal("Menus(Clone)", group.name);
		}

		[Fact]
		public void SceneChangerLoadsItsSceneAfterTheDelayKeepingOnlyPersistentObjects()
		{
			GameObject kept = null, dropped = null;
			Application.RegisterScene("First", () =>
			{
				kept = new GameObject("Kept", typeof(DontDestroyThis));
				dropped = new GameObject("Dropped");
				SceneChanger changer = dropped.AddComponent<SceneChanger>();
				changer.to = "Second";
				changer.after = 1f;
			});
			Application.RegisterScene("Second", () => { });
			Application.LoadLevel("First");

			// 0.9 seconds is still short of the 1-second delay; the extra 0.2 takes the total to
			// 1.1 and past it.
			Engine.Run(0.9f);
			Assert.Equal("First", Application.loadedLevelName);
			Engine.Run(0.2f);

			Assert.Equal("Second", Application.loadedLevelName);
			Assert.True(kept);
			// A destroyed object compares equal to null, while the persistent one is still alive
			// and reads true.
			Assert.True(dropped == null);
		}

		[Fact]
		public void SendOnStartReachesAPrivateReceiverBeforeTheFirstUpdate()
		{
			GameObject target = new GameObject("Target");
			int clicks = 0;
			target.AddComponent<ObjectNotifier>().onClickDelegate = () => clicks++;
			SendOn sender = new GameObject("Sender").AddComponent<SendOn>();
			sender.trigger = SendOn.Trigger.OnStart;
			sender.target = target;
			sender.message = "OnClick";
			Assert.Equal(0, clicks);

			// One frame runs Start, which delivers OnClick before any Update.
			Engine.Step();

			Assert.Equal(1, clicks);
		}

		[Fact]
		public void ObjectNotifierLongPressFiresOnceWhileTimeIsFrozen()
		{
			// Time is frozen, yet the long press must fire once within 1.1 seconds, so its timing
			// must not depend on scaled time.
			Time.timeScale = 0f;
			GameObject button = new GameObject("Button");
			int longPresses = 0;
			button.AddComponent<ObjectNotifier>().onLongPressDelegate = () => longPresses++;
			button.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);

			Engine.Run(0.1f);
			Assert.Equal(0, longPresses);
			Engine.Run(1f);
			Assert.Equal(1, longPresses);
		}

		[Fact]
		public void TimeScaleControllerRestoresTheScaleWhenDestroyedAtTheFrameEnd()
		{
			// Adding the controller sets the scale to 0 at once. Destroy takes effect at the end
			// of the frame, so the scale stays 0 until the Step.
			TimeScaleController freeze = new GameObject("Freeze").AddComponent<TimeScaleController>();
			Assert.Equal(0f, Time.timeScale);

			Object.Destroy(freeze.gameObject);
			Assert.Equal(0f, Time.timeScale);
			Engine.Step();

			Assert.Equal(1f, Time.timeScale);
			Assert.True(freeze == null);
		}
	}
}
