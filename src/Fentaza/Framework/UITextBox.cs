/*
 * Exposes the text of its UIhtmlText body as a plain string property.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
	public class UITextBox : MonoBehaviour
	{
		public UIhtmlText bodyText;

		public string text
		{
			get
			{
				return bodyText.text;
			}
			set
			{
				bodyText.text = value;
			}
		}
	}
}
