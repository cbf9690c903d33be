using UnityEngine.UI;
using UnityEngine.Events;
using strange.extensions.signal.impl;

namespace Fentaza.Framework {
	/// <summary>
	/// A login modal (social login, e-mail, login, sign-up, reset code and password, success): its inputs, a submit
	/// button that signs in with the e-mail, up to two buttons that move to other login modals, and a close button.
	/// Unused parts are left empty.
	/// </summary>
	public class TTLoginModalView : TTView {

		public InputField emailInput;
		public InputField passwordInput;
		public Button submitButton;
		public Button goButton;
		public TTLoginModal goModal;
		public Button otherButton;
		public TTLoginModal otherModal;
		public Button closeButton;
		/// <summary>Whether closing gives up the login (every modal but the success one).</summary>
		public bool closeCancels = true;

		public Signal<string, string> onSubmitClick = new Signal<string, string> ();
		public Signal<TTLoginModal> onGoClick = new Signal<TTLoginModal> ();
		public Signal onCloseClick = new Signal ();

		void OnEnable () {
			Listen (submitButton, OnSubmit, true);
			Listen (goButton, OnGo, true);
			Listen (otherButton, OnOther, true);
			Listen (closeButton, onCloseClick.Dispatch, true);
		}

		void OnDisable () {
			Listen (submitButton, OnSubmit, false);
			Listen (goButton, OnGo, false);
			Listen (otherButton, OnOther, false);
			Listen (closeButton, onCloseClick.Dispatch, false);
		}

		static void Listen (Button button, UnityAction action, bool add) {
			if (button == null) return;
			if (add) button.onClick.AddListener (action); else button.onClick.RemoveListener (action);
		}

		void OnSubmit () {
			onSubmitClick.Dispatch (emailInput != null ? emailInput.text : string.Empty, passwordInput != null ? passwordInput.text : null);
		}

		void OnGo () {
			onGoClick.Dispatch (goModal);
		}

		void OnOther () {
			onGoClick.Dispatch (otherModal);
		}
	}
}
