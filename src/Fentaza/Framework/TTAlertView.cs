/*
 * Shows an alert message and invokes an optional callback when its OK button is pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
	public class TTAlertView : MonoBehaviour
	{
		public Action onOK;
		public Button OKbutton;
		public Text messageText;

		/// <summary>
		/// The listener is added on enable and removed on disable, so reactivating a cached alert
		/// never registers it twice.
		/// </summary>
		void OnEnable()
		{
			OKbutton.onClick.AddListener(OnOKClicked);
		}

		void OnDisable()
		{
			OKbutton.onClick.RemoveListener(OnOKClicked);
		}

		public void SetMessage(string message = "Alert!")
		{
			messageText.text = message;
		}

		void OnOKClicked()
		{
			if (onOK != null)
			{
				onOK();
			}
		}
	}
}
