/*
 * Start-match modal that relays Unity clicks on startButton and cancelButton into the
 * parameterless onStartClick and onCancelClick signals a mediator subscribes to; the base class
 * adds these button listeners on enable and removes them on disable.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using strange.extensions.signal.impl;

namespace Fentaza.Framework {
	public class TTStartMatchView : TTMatchModalView {
        
		public Button startButton;
		public Button cancelButton;

		public Signal onStartClick = new Signal ();
		public Signal onCancelClick = new Signal ();

		protected override void AddButtonListener () {
			startButton.onClick.AddListener (OnStartClick);
			cancelButton.onClick.AddListener (OnCancelClick);
		}

		protected override void RemoveButtonListener () {
			startButton.onClick.RemoveListener (OnStartClick);
			cancelButton.onClick.RemoveListener (OnCancelClick);
		}

		private void OnStartClick () {
			onStartClick.Dispatch ();
		}

		private void OnCancelClick () {
			onCancelClick.Dispatch ();
		}
	}
}
