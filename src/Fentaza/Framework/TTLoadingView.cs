/*
 * Displays the message shown on the loading pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
	public class TTLoadingView : MonoBehaviour
	{
		public Text loadingText;

		public void SetMessage(string message)
		{
			loadingText.text = message;
		}
	}
}
