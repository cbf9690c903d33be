using UnityEngine;

namespace Host
{
	public static partial class Boot
	{
		public const string FirstScene = "Boot";

		public static void Start()
		{
			Application.RegisterScene(FirstScene, () => { });
		}
	}
}
