/*
 * Wires the SDK's StrangeIoC context. mapBindings binds services and models as singletons, maps
 * each signal to its command or command chain and each view to its mediator, and finally forces
 * the facade to be created so that its PostConstruct runs during binding. Launch then dispatches
 * StartSignal, which runs crash reporting, IAP and more-games init in sequence, once, and ends by
 * marking the SDK initialised. OnRemove tears down the in-app purchase service before the base
 * context is removed.
 */
using UnityEngine;
using strange.extensions.context.impl;

namespace Fentaza.Framework
{
	public class FentazaSDKContext : MVCSContext
	{
		public FentazaSDKContext(MonoBehaviour view) : base(view)
		{
		}

		protected override void mapBindings()
		{
			// Services behind the facade
			injectionBinder.Bind<SoomlaService>().ToSingleton();
			// Binds the interface to the very SoomlaService instance created by the line above, so
			// both keys resolve to one object; that singleton binding must come first for
			// GetInstance to succeed.
			injectionBinder.Bind<IIAPService>().ToValue(injectionBinder.GetInstance<SoomlaService>());
			injectionBinder.Bind<IAdsService>().To<TTAdsService>().ToSingleton();
			injectionBinder.Bind<IAnalyticsService>().To<TTAnalyticsService>().ToSingleton();
			injectionBinder.Bind<ITTNativeNotification>().To<TTAndroidNativeNotification>().ToSingleton();
			injectionBinder.Bind<IPushNotificationService>().To<TTPushNotificationService>().ToSingleton();
			injectionBinder.Bind<ISocialService>().To<TTFacebookSocialService>().ToSingleton();
			injectionBinder.Bind<ICrashlyticsService>().To<BugsnagCrashlyticsService>().ToSingleton();
			injectionBinder.Bind<MoreGamesService>().ToSingleton();
			// No ToSingleton: every injection gets its own TTRestService, which matters because
			// each instance holds one request's state.
			injectionBinder.Bind<ITTRestService>().To<TTRestService>();

			// Looked up among the context view's children at binding time, so the navigation
			// controller must already be in that hierarchy; otherwise null is bound.
			TTNavigationController nav = contextView.GetComponentInChildren<TTNavigationController>();
			injectionBinder.Bind<ITTNavigationController>().ToValue(nav);

			// Models
			injectionBinder.Bind<IAuthenticationToken>().To<AuthenticationToken>().ToSingleton();
			injectionBinder.Bind<ITTPlayerProfile>().To<TTPlayerProfile>().ToSingleton();
			injectionBinder.Bind<ITTPlayerFriends>().To<TTPlayerFriends>().ToSingleton();
			injectionBinder.Bind<ITTLeaderboardRepositoryModel>().To<TTLeaderboardRepositoryModel>().ToSingleton();
			injectionBinder.Bind<ITTNotificationRepositoryModel>().To<TTNotificationRepositoryModel>().ToSingleton();
			injectionBinder.Bind<ITTRewardRepositoryModel>().To<TTRewardRepositoryModel>().ToSingleton();
			injectionBinder.Bind<ITTItemRequestRepositoryModel>().To<TTItemRequestRepositoryModel>().ToSingleton();

			// Start
			commandBinder.Bind<StartSignal>().To<InitCrashlyticsCommand>().To<InitIAPCommand>().To<InitMoreGamesCommand>().To<InitCompleteCommand>().InSequence().Once();

			// Navigation
			commandBinder.Bind<ShowViewSignal>().To<ShowViewCommand>();
			commandBinder.Bind<ShowLoginModalSignal>().To<ShowLoginModalCommand>();
			commandBinder.Bind<ShowMatchModalSignal>().To<ShowMatchModalCommand>();
			commandBinder.Bind<HideModalSignal>().To<HideFentazaModalCommand>();
			commandBinder.Bind<ShowAlertSignal>().To<ShowAlertCommand>();
			commandBinder.Bind<ShowLoadingSignal>().To<ShowLoadingCommand>();
			commandBinder.Bind<HideLoadingSignal>().To<HideLoadingCommand>();
			commandBinder.Bind<ShowToastSignal>().To<ShowToastCommand>();
			// InSequence runs CheckViewIsBusyCommand first, and a command that fails a StrangeIoC
			// sequence stops the rest, so the view is hidden only if that check lets the sequence
			// go on.
			commandBinder.Bind<HideFentazaViewSignal>().To<CheckViewIsBusyCommand>().To<HideFentazaViewCommand>().InSequence();
			commandBinder.Bind<DestroyViewsAndModalsSignal>().To<DestroyViewsAndModalsCommand>();

			// Crash reporting and more games; closing the more games page hides the SDK view again
			commandBinder.Bind<ForceAppCrashSignal>().To<ForceAppCrashCommand>();
			commandBinder.Bind<ShowFeedbackFormSignal>().To<ShowFeedbackFormCommand>();
			commandBinder.Bind<ShowMoreGamesSignal>().To<ShowMoreGamesCommand>();
			commandBinder.Bind<OnMoreGamesClosedSignal>().To<HideFentazaViewCommand>();
			commandBinder.Bind<DestroyMoreGamesSignal>().To<DestroyMoreGamesCommand>();

			// Leaderboard
			commandBinder.Bind<GetLeaderboardInfoSignal>().To<RequestLeaderboardInfoCommand>();
			commandBinder.Bind<GetGlobalScoresSignal>().To<RequestGlobalScoresCommand>();
			// Friends are fetched before social scores; InSequence waits for each command,
			// including retained asynchronous ones, to finish before starting the next.
			commandBinder.Bind<GetSocialScoresSignal>().To<RequestPlayerFriendsCommand>().To<RequestSocialScoresCommand>().InSequence();
			commandBinder.Bind<GetGlobalLeaderboardSignal>().To<RequestLeaderboardInfoCommand>().To<RequestGlobalScoresCommand>().To<RequestGlobalLeaderboardCompleteCommand>().InSequence();
			// Reuses the commands of the separate leaderboard signals, adds the match list, and
			// runs a completion command as the last step.
			commandBinder.Bind<GetSocialLeaderboardSignal>().To<RequestLeaderboardInfoCommand>().To<RequestPlayerFriendsCommand>().To<RequestSocialScoresCommand>().To<RequestMatchListCommand>().To<RequestSocialLeaderboardCompleteCommand>().InSequence();
			commandBinder.Bind<SubmitScoreSignal>().To<SubmitScoreCommand>();

			// Notification inbox
			commandBinder.Bind<RequestNotificationSignal>().To<RequestMatchListCommand>().To<RequestNotificationCommand>().To<GenerateNotificationItemsCommand>().InSequence();
			commandBinder.Bind<AnswerItemRequestSignal>().To<FulfillItemRequestCommand>();

			// Rewards
			commandBinder.Bind<GetRewardListSignal>().To<GetRewardListCommand>();
			commandBinder.Bind<GetRewardTransactionListSignal>().To<GetRewardTransactionListCommand>();
			commandBinder.Bind<RedeemRewardSignal>().To<RedeemRewardCommand>();
			commandBinder.Bind<ClaimRewardSignal>().To<ClaimRewardCommand>();
			commandBinder.Bind<GetAddressListSignal>().To<GetAddressListCommand>();
			commandBinder.Bind<CreateAddressSignal>().To<CreateAddressCommand>();
			commandBinder.Bind<UpdateAddressSignal>().To<UpdateAddressCommand>();
			commandBinder.Bind<DeleteAddressSignal>().To<DeleteAddressCommand>();

			// Account
			commandBinder.Bind<LoginFentazaSignal>().To<LoginFentazaCommand>();
			commandBinder.Bind<CreateMatchSignal>().To<CreateMatchCommand>();

			// Views
			mediationBinder.Bind<TTRewardView>().To<TTRewardMediator>();
			mediationBinder.Bind<TTRewardAddressView>().To<TTRewardAddressMediator>();
			mediationBinder.Bind<TTRewardCatalogueView>().To<TTRewardCatalogueMediator>();
			mediationBinder.Bind<TTRewardClaimView>().To<TTRewardClaimMediator>();
			mediationBinder.Bind<TTRewardHistoryView>().To<TTRewardHistoryMediator>();
			mediationBinder.Bind<TTRewardPlayerProfileView>().To<TTRewardPlayerProfileMediator>();
			mediationBinder.Bind<TTRewardRedeemView>().To<TTRewardRedeemMediator>();
			mediationBinder.Bind<TTRewardSurveyView>().To<TTRewardSurveyMediator>();
			mediationBinder.Bind<TTRewardTestView>().To<TTRewardTestMediator>();
			mediationBinder.Bind<TTStartMatchView>().To<TTStartMatchMediator>();
			mediationBinder.Bind<TTMatchInfoView>().To<TTMatchInfoMediator>();
			mediationBinder.Bind<TTNotificationView>().To<TTNotificationMediator>();
			mediationBinder.Bind<TTLoginModalView>().To<TTLoginModalMediator>();
			mediationBinder.Bind<UILeaderboardScrollView>().To<UILeaderboardScrollViewMediator>();

			// The facade the game calls
			injectionBinder.Bind<IFentazaSDKConfig>().To<FentazaSDK>().ToSingleton();
			// Resolving the binding here creates the singleton now, so its PostConstruct
			// initialises the services and fills the static properties before Launch dispatches
			// StartSignal; every type it injects must be bound above this line.
			injectionBinder.GetInstance<IFentazaSDKConfig>();
		}

		public override void Launch()
		{
			// The Once binding unmaps the start sequence after its first run.
			injectionBinder.GetInstance<StartSignal>().Dispatch();
		}

		public override void OnRemove()
		{
			// Resolved through the interface, which yields the same SoomlaService singleton, and
			// done before base.OnRemove runs.
			injectionBinder.GetInstance<IIAPService>().Destroy();
			base.OnRemove();
		}
	}
}
