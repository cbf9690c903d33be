using UnityEngine;

namespace Host
{
	// What the Unity editor's inspector does for the host's scenes and prefabs: children, widgets, buttons wired to public methods, named blank assets.
	public static class Build
	{
		public static GameObject Child(GameObject parent, string name) { return Prefab.Child(parent, name); }

		public static T Child<T>(GameObject parent, string name) where T : Component { return Prefab.Child(parent, name).AddComponent<T>(); }

		public static UILabel Label(GameObject parent, string name, string text = "")
		{
			UILabel label = Child<UILabel>(parent, name);
			label.text = text;
			return label;
		}

		// An NGUI button (with its background sprite) whose onClick calls target.method(args), as the inspector wires it.
		public static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method, params Object[] args)
		{
			UIButton button = Child<UIButton>(parent, name);
			button.gameObject.AddComponent<UISprite>();
			button.onClick.Add(new EventDelegate(target, method, args));
			return button;
		}

		// A toggle whose onChange calls target.method(value) (the toggle itself as the argument, bound to its value), or target.method() with no argument.
		public static UIToggle Toggle(GameObject parent, string name, MonoBehaviour target, string method, bool passValue = true, int group = 0)
		{
			UIToggle toggle = Child<UIToggle>(parent, name);
			toggle.group = group;
			toggle.onChange.Add(passValue ? new EventDelegate(target, method, toggle) : new EventDelegate(target, method));
			return toggle;
		}

		// A hidden object (a badge shows "!"), until its code shows it.
		public static GameObject Marker(GameObject parent, string name, string text = null)
		{
			GameObject marker = Child(parent, name);
			if (text != null) marker.AddComponent<UILabel>().text = text;
			marker.SetActive(false);
			return marker;
		}

		// A padlock on target: its Lock marker shows while lockId is locked, and opens once (for a second, input blocked) when it is unlocked; no lockId, no padlock.
		public static UILock Padlock(GameObject target, string lockId)
		{
			UILock padlock = target.AddComponent<UILock>();
			padlock.lockId = lockId;
			padlock.unlockDuration = 1f;
			padlock.lockObj = Marker(target, "Lock", "Locked");
			padlock.lockAnim = padlock.lockObj.AddComponent<Animator>();
			return padlock;
		}

		// A menu of a MenuGroup: a direct child named as the code asks for it.
		public static T Menu<T>(GameObject group, string name) where T : Component
		{
			GameObject menu = Child(group, name);
			menu.AddComponent<MenuGroupMember>();
			menu.SetActive(false);
			return menu.AddComponent<T>();
		}

		// A prefab registered under its Resources path.
		public static GameObject Resource(string path)
		{
			GameObject prefab = Prefab.Create(path.Substring(path.LastIndexOf('/') + 1));
			Resources.Register(path, prefab);
			return prefab;
		}

		public static T Asset<T>(string path, T asset) where T : Object
		{
			Resources.Register(path, asset);
			return asset;
		}

		public static Sprite Sprite(string name) { return new Sprite { name = name, rect = new Rect(0f, 0f, 100f, 100f) }; }

		public static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }

		// A whole number as an inspector-wired argument (NGUI's parameter value), for a method that takes an int.
		public static Object Int(int value) { IntArg arg = ScriptableObject.CreateInstance<IntArg>(); arg.value = value; return arg; }
	}

	public class IntArg : ScriptableObject { public int value { get; set; } }
}
