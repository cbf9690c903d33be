/*
 * Shows a toast message and forwards button clicks to an optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
	public class TTToastView : MonoBehaviour
	{
		public Action onClicked;
		public Button button;
		public Text messageText;

		/// <summary>
		/// The listener is paired with OnDisable, so a toast reactivated many times keeps exactly
		/// one listener.
		/// </summary>
		private void OnEnable()
		{
			button.onClick.AddListener(OnOKClicked);
		}

		private void OnDisable()
		{
			button.onClick.RemoveListener(OnOKClicked);
		}

		public void SetMessage(string message = "Info!")
		{
			messageText.text = message;
		}

		void OnOKClicked()
		{
			if (onClicked != null)
			{
				onClicked();
			}
		}
	}
}
