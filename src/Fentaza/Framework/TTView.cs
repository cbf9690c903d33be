/*
 * Base mediated view that requires a CanvasGroup, which the navigation controller uses for input
 * and fading.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
	[RequireComponent(typeof(CanvasGroup))]
	public class TTView : View
	{
		public TTView()
		{
		}
	}
}
