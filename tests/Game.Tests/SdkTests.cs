/*
 * Checks that the SDK root prefab starts correctly in a fresh temporary data folder. The
 * constructor resets the engine and opens the game data, and Dispose closes and deletes that
 * folder. StartRoot spawns a root and listens to the static init-complete event only for that one
 * spawn and engine step, so initCompleted counts only starts made by this class. The tests then
 * use the root context's injection binder, a view's mediator and a second init call to check that
 * the start sequence ends exactly once.
 */
using Fentaza.Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class SdkTests : System.IDisposable
	{
		/// <summary>
		/// Each test instance gets its own GUID-named folder (the GUID has no dashes), so no two
		/// runs share data; GameData.Close deletes it recursively.
		/// </summary>
		readonly string root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sdk-" + System.Guid.NewGuid().ToString("N"));
		int initCompleted;
		/// <summary>
		/// Stays null if init never completes, and Assert.True on a null bool? fails, so a missing
		/// init cannot pass by default.
		/// </summary>
		bool? lastInitResult;

		public SdkTests()
		{
			// The engine is reset before the data is opened, so state left by an earlier test
			// never reaches this SDK start.
			Engine.Reset();
			GameData.Open(root);
		}

		public void Dispose()
		{
			GameData.Close(root);
		}

		FentazaSDKRoot StartRoot()
		{
			GameObject prefab = Host.Boot.FentazaSdkPrefab();
			FentazaSDKDelegate.delegateInitComplete handler = ok => { initCompleted++; lastInitResult = ok; };
			FentazaSDK.onInitCompleteEvent += handler;
			try
			{
				FentazaSDKRoot root = prefab.Spawn().GetComponent<FentazaSDKRoot>();
				// A single step after Spawn is enough for the root's start sequence to reach
				// init-complete while the handler is still attached.
				Engine.Step();
				return root;
			}
			finally
			{
				// The handler is removed even if spawning throws, because the event is static and
				// would otherwise keep counting in later tests.
				FentazaSDK.onInitCompleteEvent -= handler;
			}
		}

		[Fact]
		public void RootStartedInASceneRunsTheStartSequenceToInitComplete()
		{
			FentazaSDKRoot root = StartRoot();

			Assert.Equal(1, initCompleted);
			Assert.True(lastInitResult);
			Assert.NotNull(GameObject.Find("Bugsnag"));
			Assert.NotNull(root.transform.Find("webView"));
			Assert.Same(FentazaSDK.Instance.iapService, FentazaSDK.InAppPurchase);
			Assert.True(FentazaSDK.Instance.iapService.isIAPready);
		}

		[Fact]
		public void ASecondRootDestroysItselfAndKeepsTheFirstContext()
		{
			FentazaSDKRoot first = StartRoot();
			FentazaSDKRoot second = StartRoot();

			// The second root destroys itself during its start, so init completes only once;
			// Unity's overloaded == makes the destroyed second reference equal null while the
			// first stays live.
			Assert.Equal(1, initCompleted);
			Assert.True(first != null);
			Assert.True(second == null);
		}

		[Fact]
		public void HideViewSequenceStopsAtTheBusyCheckUntilLoadingIsHidden()
		{
			// This builds a minimal TT Loading prefab with a Text as its loadingText and registers
			// it under the Resources path before the SDK starts, so ShowLoadingSignal has a view
			// to show.
			GameObject loading = Prefab.Create("TT Loading");
			loading.AddComponent<RectTransform>();
			loading.AddComponent<TTLoadingView>().loadingText = loading.AddComponent<Text>();
			Resources.Register("Modals/Notification/TT Loading", loading);
			var binder = StartRoot().context.injectionBinder;
			var shownStates = new System.Collections.Generic.List<bool>();
			FentazaSDKDelegate.delegateFentazaViewStateHandler handler = shownStates.Add;
			FentazaSDK.onViewStateChangedEvent += handler;
			try
			{
				binder.GetInstance<ShowLoadingSignal>().Dispatch("Please wait");
				// While loading is shown, the hide-view sequence stops at its busy check, so no
				// view-state change is raised.
				binder.GetInstance<HideFentazaViewSignal>().Dispatch();
				Assert.Empty(shownStates);

				binder.GetInstance<HideLoadingSignal>().Dispatch();
				// Once loading is hidden, the same signal runs to the end and raises exactly one
				// false state.
				binder.GetInstance<HideFentazaViewSignal>().Dispatch();
				Assert.Equal(new[] { false }, shownStates);
			}
			finally
			{
				FentazaSDK.onViewStateChangedEvent -= handler;
			}
		}

		[Fact]
		public void AViewPlacedUnderTheRootGetsItsMediatorOnStart()
		{
			FentazaSDKRoot root = StartRoot();
			GameObject prefab = Prefab.Create("TT Reward Test");
			prefab.AddComponent<TTRewardTestView>();
			TTRewardTestView view = ((GameObject)Object.Instantiate(prefab)).GetComponent<TTRewardTestView>();
			// The view is parented under the root before the next step, so the root's context
			// attaches a TTRewardTestMediator when the view starts.
			view.transform.SetParent(root.transform);
			var shownStates = new System.Collections.Generic.List<bool>();
			FentazaSDKDelegate.delegateFentazaViewStateHandler handler = shownStates.Add;
			FentazaSDK.onViewStateChangedEvent += handler;
			try
			{
				Engine.Step();
				// Dispatching close goes through the mediator and raises the single hidden state
				// asserted below.
				view.onCloseSignal.Dispatch();
			}
			finally
			{
				FentazaSDK.onViewStateChangedEvent -= handler;
			}

			Assert.NotNull(view.GetComponent<TTRewardTestMediator>());
			Assert.Equal(new[] { false }, shownStates);
		}

		[Fact]
		public void ARetainedInitCommandEndsTheStartSequenceOnlyOnce()
		{
			StartRoot();
			FentazaSDKDelegate.delegateInitComplete handler = ok => initCompleted++;
			FentazaSDK.onInitCompleteEvent += handler;
			try
			{
				// Running Init again on the already-started IAP service and stepping must not
				// finish the start sequence a second time, so the count stays at the 1 from
				// StartRoot.
				FentazaSDK.Instance.iapService.Init();
				Engine.Step();
			}
			finally
			{
				FentazaSDK.onInitCompleteEvent -= handler;
			}

			Assert.Equal(1, initCompleted);
		}
	}
}
