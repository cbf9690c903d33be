/*
 * Mediator for the start-match modal. On register it subscribes to the view's start and cancel
 * signals, and on remove it unsubscribes. Start shows a loading message and dispatches
 * CreateMatchSignal with the leaderboard ID, a player and OnMatchCreated as the callback. That
 * callback hides the loading message, then either shows a failure alert bound to OnCancel, or
 * joins the view's match into the new one and opens the play-match modal. Cancel hides the modal
 * and requests a leaderboard refresh.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework {
	public class TTStartMatchMediator : Mediator {
		#region Injection

		[Inject]
		public TTStartMatchView view { get; set; }

		[Inject]
		public IFentazaSDKConfig fentazaSDKConfig { get; set; }

		// CLIENT REQUESTS
		[Inject]
		public CreateMatchSignal createMatch { get; set; }

		// SIGNAL
		[Inject]
		public ShowMatchModalSignal showMatchModal { get; set; }

		[Inject]
		public HideModalSignal hideModal { get; set; }
		
		[Inject]
		public ShowLoadingSignal showLoading { get; set; }
		
		[Inject]
		public HideLoadingSignal hideLoading { get; set; }
		
		[Inject]
		public ShowAlertSignal showAlert { get; set; }
		
		// LOCAL SERVICES
		[Inject]
		public ITTLocalization localization { get; set; }
        
        [Inject]
        public RefreshLeaderboardSignal refreshLeaderboard { get; set; }

		#endregion

		#region Mediator Overrides

		public override void OnRegister () {
			
			//Here we are adding listeners and starting our function when the event is dispatched.
			view.onStartClick.AddListener (OnStart);
			view.onCancelClick.AddListener (OnCancel);
			
			
		}

		public override void OnRemove () {
			view.onStartClick.RemoveListener (OnStart);
			view.onCancelClick.RemoveListener (OnCancel);
		}

		#endregion

		#region Button Events

		private void OnStart () {
			TTDebug.Log ("Creating Match . . .");
			showLoading.Dispatch (localization.GetString (TTLocalizationKey.MATCH_CREATE_PROCESS));
			CreateMatch ();
		}

		private void OnCancel () {
			TTDebug.Log ("Cancel Create Match");
			hideModal.Dispatch ();
			
			// check refresh
			refreshLeaderboard.Dispatch();
		}

		#endregion

		#region Methods

		private void CreateMatch () {
			// Requires the view's SetData to have run with a match whose Leaderboard is set;
			// otherwise this throws a null reference.
			string leaderboardID = view.MatchModel.Leaderboard.ObjectID;
			TTDebug.Log (leaderboardID);
			

			// attacker is current player
			TTPlayerModel attacker = view.MatchModel.Defender;
			createMatch.Dispatch (leaderboardID, attacker, OnMatchCreated);
		}

		private void OnMatchCreated (TTMatchModel createdMatch) {
			// Loading is hidden before the result is checked, so it closes on both success and
			// failure.
			hideLoading.Dispatch ();

			// check if match is successfully created/failed
			if (createdMatch == null) {

				// OnCancel is the alert's callback, so when it runs the modal also closes and a
				// leaderboard refresh is requested.
				showAlert.Dispatch (
					localization.GetString (TTLocalizationKey.MATCH_CREATE_FAIL),
					OnCancel
				);

				return;
			}

			// join the created / first match to local model
			createdMatch.JoinMatchModel (view.MatchModel);

			// show play match modal
			showMatchModal.Dispatch(TTMatchModal.PLAY_MATCH, createdMatch);
		}
		
		/// <summary>
		/// Checked every frame while the SDK view is shown; pressing Escape then acts exactly like
		/// the cancel button.
		/// </summary>
		private void Update(){
			if(fentazaSDKConfig.isViewShown)
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					OnCancel();
				}
			}
		}

		#endregion
	}
}
