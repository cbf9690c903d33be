/*
 * Holds one shared layout option that fixes GUILayout buttons at 60 pixels high.
 */
using UnityEngine;

namespace Fentaza.Framework
{
	public static class TTUIUtility
	{
		public static readonly GUILayoutOption[] buttonLayoutOption = { GUILayout.Height(60) };
	}
}
