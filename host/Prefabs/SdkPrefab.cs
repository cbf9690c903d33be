using Fentaza.Framework;
using UnityEngine;

namespace Host
{
	public static partial class Boot
	{
		// The SDK's root prefab (ApplicationController.fentazaSDK), kept across scene loads: the context view, and the navigation controller on its canvas.
		public static GameObject FentazaSdkPrefab()
		{
			GameObject root = Prefab.Create("Fentaza SDK");
			root.AddComponent<DontDestroyThis>();
			root.AddComponent<FentazaSDKRoot>();
			GameObject canvas = Prefab.Child(root, "Canvas");
			canvas.AddComponent<Canvas>();
			canvas.AddComponent<TTNavigationController>();
			return root;
		}
	}
}
