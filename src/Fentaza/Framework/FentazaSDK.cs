/*
 * Builds the static facade the game calls. When the injector creates this singleton, PostConstruct
 * initialises each injected service and then publishes it, or a thin wrapper around it, through
 * static properties, so those properties stay empty (Analytics aside) until the context has been
 * built. The same object also implements the config interface that the SDK's commands use: it
 * keeps the login, view, matchmaking and init flags and forwards the interface's events to the
 * static events, so game code can subscribe without an instance. InitCompleted, ShowView and
 * HideView are what raise those events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;

namespace Fentaza.Framework
{
	public class FentazaSDK : IFentazaSDKConfig
	{
		public static FentazaSDK Instance { get; private set; }

		public static event FentazaSDKDelegate.delegateInitComplete onInitCompleteEvent;

		public static event FentazaSDKDelegate.delegateFentazaViewStateHandler onViewStateChangedEvent;

		public static IIAPService InAppPurchase { get; private set; }

		public static FentazaAdvertisement Advertisement { get; private set; }

		/// <summary>
		/// Holds a fresh analytics service before injection, so calls made before PostConstruct
		/// still reach an object; PostConstruct replaces it with the injected singleton.
		/// </summary>
		public static IAnalyticsService Analytics { get; private set; } = new TTAnalyticsService();

		public static FentazaNativeNotification Notification { get; private set; }

		public static FentazaPushNotification PushNotification { get; private set; }

		public static FentazaSocial Social { get; private set; }

		public static bool IsFentazaShown
		{
			// Returns false rather than throwing before PostConstruct has set Instance.
			get { return Instance != null && Instance.isViewShown; }
		}

		[Inject]
		public SoomlaService iapService { get; set; }

		[Inject]
		public IAdsService adsService { get; set; }

		[Inject]
		public IAnalyticsService analyticsService { get; set; }

		[Inject]
		public ITTNativeNotification nativeNotification { get; set; }

		[Inject]
		public IPushNotificationService pushNotificationService { get; set; }

		[Inject]
		public ISocialService socialService { get; set; }

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[PostConstruct]
		public void PostConstruct()
		{
			// The services are initialised before Instance and the static properties are set, so
			// anything read through the facade is already initialised; the social service gets no
			// completion callback.
			adsService.Init();
			analyticsService.Init();
			nativeNotification.Init(contextView);
			pushNotificationService.Init();
			socialService.Init(null);

			Instance = this;
			InAppPurchase = iapService;
			Advertisement = new FentazaAdvertisement(adsService);
			Analytics = analyticsService;
			Notification = new FentazaNativeNotification(nativeNotification);
			PushNotification = new FentazaPushNotification(pushNotificationService);
			Social = new FentazaSocial(socialService);
		}

		// No time server is reached: the answer is the device's clock, as UTC.
		public static void GetServerTime(FentazaSDKDelegate.delegateServerTimeComplete callback)
		{
			callback(DateTime.UtcNow);
		}

		#region IFentazaSDKConfig implementation

		/// <summary>
		/// Explicit implementation: handlers added through the interface land on the static event,
		/// so subscribers on either route get the same calls.
		/// </summary>
		event FentazaSDKDelegate.delegateInitComplete IFentazaSDKConfig.onInitCompleteEvent
		{
			add { onInitCompleteEvent += value; }
			remove { onInitCompleteEvent -= value; }
		}

		event FentazaSDKDelegate.delegateFentazaViewStateHandler IFentazaSDKConfig.onViewShowStateChangedEvent
		{
			add { onViewStateChangedEvent += value; }
			remove { onViewStateChangedEvent -= value; }
		}

		public bool isLoggedin { get; private set; }

		public bool isViewShown { get; private set; }

		public bool isInMatchmaking { get; private set; }

		public bool isInitComplete { get; private set; }

		public void InitCompleted()
		{
			isInitComplete = true;
			// Raises true only; nothing here ever reports a failed init.
			if (onInitCompleteEvent != null)
				onInitCompleteEvent(true);
		}

		public void ShowView()
		{
			SetViewShown(true);
		}

		public void HideView()
		{
			SetViewShown(false);
		}

		void SetViewShown(bool shown)
		{
			isViewShown = shown;
			if (onViewStateChangedEvent != null)
				onViewStateChangedEvent(shown);
		}

		public void ShowModal()
		{
		}

		public void HideModal()
		{
		}

		public void Login()
		{
			socialService.Login();
		}

		/// <summary>
		/// Login only asks the social service to sign in; the flag changes here and nowhere else.
		/// </summary>
		public void LoggedIn()
		{
			isLoggedin = true;
		}

		public void Logout()
		{
			isLoggedin = false;
			socialService.Logout();
		}

		public void StartMatchmaking()
		{
			isInMatchmaking = true;
		}

		public void EndMatchmaking()
		{
			isInMatchmaking = false;
		}

		#endregion
	}
}
