using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine.UI;

namespace Fentaza.Framework {
	/// <summary>
	/// A match modal that shows a match (sent, to play, ended, archived) with a close button.
	/// </summary>
	public class TTMatchInfoView : TTMatchModalView {

		public Button closeButton;

		public Signal onCloseClick = new Signal ();

		protected override void AddButtonListener () {
			closeButton.onClick.AddListener (onCloseClick.Dispatch);
		}

		protected override void RemoveButtonListener () {
			closeButton.onClick.RemoveListener (onCloseClick.Dispatch);
		}
	}

	/// <summary>
	/// Closing a match modal hides it and refreshes the leaderboard beneath.
	/// </summary>
	public class TTMatchInfoMediator : Mediator {

		[Inject]
		public TTMatchInfoView view { get; set; }

		[Inject]
		public HideModalSignal hideModal { get; set; }

		[Inject]
		public RefreshLeaderboardSignal refreshLeaderboard { get; set; }

		public override void OnRegister () {
			view.onCloseClick.AddListener (OnClose);
		}

		public override void OnRemove () {
			view.onCloseClick.RemoveListener (OnClose);
		}

		void OnClose () {
			hideModal.Dispatch ();
			refreshLeaderboard.Dispatch ();
		}
	}
}
