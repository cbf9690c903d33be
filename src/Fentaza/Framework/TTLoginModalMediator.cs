/*
 * Mediator for the login modal: it subscribes to the view's submit, go and close events on
 * register and removes the same handlers on removal. It validates the entered fields and turns a
 * submit into a loading pop-up plus a login signal, whose callback ends the loading and shows
 * either success or an alert.
 */
using System;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework {
	/// <summary>
	/// Moves between the login modals, signs in with the given e-mail (behind a loading pop-up), and on close gives up
	/// the login and hides the SDK's view.
	/// </summary>
	public class TTLoginModalMediator : Mediator {

		[Inject]
		public TTLoginModalView view { get; set; }

		[Inject]
		public LoginFentazaSignal login { get; set; }

		[Inject]
		public ShowLoginModalSignal showLogin { get; set; }

		[Inject]
		public CancelLoginSignal cancelLogin { get; set; }

		[Inject]
		public HideModalSignal hideModal { get; set; }

		[Inject]
		public HideFentazaViewSignal hideView { get; set; }

		[Inject]
		public ShowLoadingSignal showLoading { get; set; }

		[Inject]
		public HideLoadingSignal hideLoading { get; set; }

		[Inject]
		public ShowAlertSignal showAlert { get; set; }

		[Inject]
		public ITTLocalization localization { get; set; }

		public override void OnRegister () {
			view.onSubmitClick.AddListener (OnSubmit);
			// A method-group delegate on the same signal instance compares equal, so the
			// RemoveListener call in OnRemove removes this listener.
			view.onGoClick.AddListener (showLogin.Dispatch);
			view.onCloseClick.AddListener (OnClose);
		}

		public override void OnRemove () {
			view.onSubmitClick.RemoveListener (OnSubmit);
			view.onGoClick.RemoveListener (showLogin.Dispatch);
			view.onCloseClick.RemoveListener (OnClose);
		}

		void OnSubmit (string email, string password) {
			// The e-mail is checked first, so when both fields are empty only the e-mail alert is
			// shown.
			if (string.IsNullOrEmpty (email)) {
				showAlert.Dispatch (localization.GetString (TTLocalizationKey.EMPTY_EMAIL), null);
			} else if (password == string.Empty) {
				showAlert.Dispatch (localization.GetString (TTLocalizationKey.EMPTY_PASSWORD), null);
			} else {
				// The loading pop-up shown here is hidden in OnLogin, which the login signal's
				// handler calls back.
				showLoading.Dispatch (localization.GetString (TTLocalizationKey.LOGIN_PROCESS));
				login.Dispatch (email, OnLogin);
			}
		}

		/// <summary>
		/// Loading is hidden before either outcome, and any failure is reported with the
		/// wrong-password text.
		/// </summary>
		void OnLogin (bool success) {
			hideLoading.Dispatch ();
			if (success) {
				showLogin.Dispatch (TTLoginModal.LOGIN_SUCCESS);
			} else {
				showAlert.Dispatch (localization.GetString (TTLocalizationKey.LOGIN_FAIL_PASSWORD_WRONG), null);
			}
		}

		void OnClose () {
			// closeCancels decides whether closing abandons the whole login and hides the SDK
			// view, or only closes this modal.
			if (view.closeCancels) {
				cancelLogin.Dispatch ();
				hideView.Dispatch ();
			} else {
				hideModal.Dispatch ();
			}
		}
	}
}
