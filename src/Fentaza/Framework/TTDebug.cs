/*
 * Prefixes every SDK log message and warning with one tag before handing it to Unity's Debug.
 */
using UnityEngine;

namespace Fentaza.Framework
{
	public static class TTDebug
	{
		public static void Log(object message)
		{
			Debug.Log("[Fentaza] " + message);
		}

		public static void LogWarning(string message)
		{
			Debug.LogWarning("[Fentaza] " + message);
		}
	}
}
