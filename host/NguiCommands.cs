/*
 * Lets text commands act like a finger on the UI. Target turns a name into one active object and a
 * screen point, preferring objects that can receive input, and refuses objects the game's blocker
 * covers. Tap, Press and Release pass that to UICamera. Tap also fires uGUI Buttons and Toggles
 * directly. ScreenText walks the same active-object list to describe the scene. Every object is
 * named by the slash path PathOf builds, and name matching works on that path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	// The finger on NGUI objects (tap, press, release through UICamera) and the screen as a player sees it.
	public static partial class Commands
	{
		static readonly bool nguiCommands = Add("tap", Tap) && Add("press", Press) && Add("release", Release) && Add("screen", ScreenText);

		static string Tap(string arg)
		{
			GameObject go;
			Vector2 pos;
			string error = Target(arg, out go, out pos);
			if (error != null) return error;
			// Release is sent only when the press was accepted; the uGUI handling below runs
			// regardless, so a uGUI control still counts as heard when UICamera dropped the press.
			bool heard = UICamera.Press(go, pos) && UICamera.Release(go);
			UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
			if (button != null && button.isActiveAndEnabled) { button.onClick.Invoke(); heard = true; }
			UnityEngine.UI.Toggle toggle = go.GetComponent<UnityEngine.UI.Toggle>();
			// Flips the toggle through isOn, whose setter raises the toggle's change event.
			if (toggle != null && toggle.isActiveAndEnabled) { toggle.isOn = !toggle.isOn; heard = true; }
			return heard ? "tapped " + PathOf(go) : "dropped: input is off or " + PathOf(go) + " is disabled";
		}

		static string Press(string arg)
		{
			GameObject go;
			Vector2 pos;
			string error = Target(arg, out go, out pos);
			if (error != null) return error;
			return UICamera.Press(go, pos) ? "pressed " + PathOf(go) : "dropped: input is off or " + PathOf(go) + " is disabled";
		}

		static string Release(string arg)
		{
			GameObject go;
			Vector2 pos;
			string error = Target(arg, out go, out pos);
			if (error != null) return error;
			// The point from Target is not used here; only the name resolution and the blocker
			// check matter.
			return UICamera.Release(go) ? "released " + PathOf(go) : "dropped: nothing held or input is off";
		}

		// NAME is an object's name or the end of its path ("Dialog/OkBtn"), optionally followed by a screen point "X Y".
		static string Target(string arg, out GameObject go, out Vector2 pos)
		{
			go = null;
			pos = Vector2.zero;
			string[] parts = arg.Split(' ');
			float x = 0f, y = 0f;
			// The last two words count as a point only when both parse and a name is left in
			// front: "BtnOk 100 200" gives point (100, 200); "BtnOk 100" is taken whole as the
			// name.
			bool at = parts.Length > 2 && float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
			string name = at ? string.Join(" ", parts, 0, parts.Length - 2) : arg;
			// NAME#N: the Nth of the buttons with that path (items cloned from one template).
			int hash = name.LastIndexOf('#'), nth;
			// "Row#2" selects the second match; "#2" alone, "Row#0" or "Row#x" keep the whole text
			// as the name.
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth) && nth > 0) name = name.Substring(0, hash);
			else nth = 0;
			if (name.Length == 0) return "usage: tap|press|release NAME[#N] [X Y]";
			foreach (GameObject g in ActiveObjects())
			{
				string path = PathOf(g);
				// Matches the whole path or a tail starting at a '/': "OkBtn" matches
				// "Dialog/OkBtn" but not "Dialog/BigOkBtn".
				if (path != name && !path.EndsWith("/" + name)) continue;
				// With #N only matches that have a receiver are counted, in list order, and go
				// stays null when there are fewer than N. Without it, the first match is kept
				// unless a later match has a receiver and the kept one has none.
				if (nth > 0) { if (HasReceiver(g) && --nth == 0) { go = g; break; } }
				else if (go == null || !HasReceiver(go) && HasReceiver(g)) go = g;
			}
			if (go == null) return "no active object " + name;
			// The game's input blocker is a full-screen collider in front of its NGUI root: a finger lands on it, not on the NGUI objects behind.
			GameObject blocker = UIController.Instance != null ? UIController.Instance.blocker : null;
			string blockerPath = blocker != null && blocker.activeInHierarchy ? PathOf(blocker) : null;
			// Refused when the blocker is active and the target sits under the blocker's root but
			// outside the blocker. With blocker "UI Root/Blocker", "UI Root/Menu/BtnPlay" is
			// dropped, while "UI Root/Blocker/BtnOk" or an object under another root passes.
			if (blockerPath != null && PathOf(go).StartsWith(blockerPath.Split('/')[0] + "/") && !PathOf(go).StartsWith(blockerPath)) return "dropped: input is blocked (" + blockerPath + ")";
			if (at) pos = new Vector2(x, y);
			else
			{
				Camera cam = UICamera.mainCamera;
				// Without a given point, the object's world position is projected through NGUI's
				// main camera, or the screen centre is used when there is no such camera.
				pos = cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : new Vector2(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.5f);
			}
			return null;
		}

		// What a finger can hit: an object with a uGUI Button or Toggle, or a behaviour receiving OnClick or OnPress.
		static bool HasReceiver(GameObject g)
		{
			foreach (Component c in g.GetComponents<Component>())
				if (c is UnityEngine.UI.Button || c is UnityEngine.UI.Toggle || c is Behaviour && (Receives(c.GetType(), "OnClick") || Receives(c.GetType(), "OnPress"))) return true;
			return false;
		}

		static bool Receives(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) return true;
			return false;
		}

		static string ScreenText(string arg)
		{
			// Lists the scene name, then the current menu when one is known, then one line per
			// image, label or sprite, then every object a finger can hit.
			StringBuilder b = new StringBuilder("scene: " + Application.loadedLevelName);
			string menu = CurrentMenu();
			if (menu != null) b.Append("\nmenu: ").Append(menu);
			List<GameObject> all = ActiveObjects();
			foreach (GameObject g in all)
			{
				UILabel l = g.GetComponent<UILabel>();
				UITexture image = g.GetComponent<UITexture>();
				if (image != null && image.mainTexture != null) b.Append("\nimage ").Append(PathOf(g)).Append(": ").Append(image.mainTexture.width).Append('x').Append(image.mainTexture.height);
				if (l != null && l.enabled) b.Append("\nlabel ").Append(PathOf(g)).Append(": ").Append(l.text);
				else b.Append(UguiText(g));
				UI2DSprite s = g.GetComponent<UI2DSprite>();
				// "(dark)" marks a sprite whose colour is exactly black.
				if (s != null && s.enabled && s.sprite2D != null) b.Append("\nsprite ").Append(PathOf(g)).Append(": ").Append(s.sprite2D.name).Append(s.color == Color.black ? " (dark)" : "");
			}
			// A second pass keeps the buttons after all text; a UIButton that is not enabled is
			// marked "(disabled)" and a UIToggle that is on is marked "(on)".
			foreach (GameObject g in all)
			{
				if (!HasReceiver(g)) continue;
				UIButton button = g.GetComponent<UIButton>();
				UIToggle toggle = g.GetComponent<UIToggle>();
				b.Append("\nbutton ").Append(PathOf(g));
				if (button != null && !button.isEnabled) b.Append(" (disabled)");
				if (toggle != null && toggle.value) b.Append(" (on)");
			}
			GuiText(b);
			return b.ToString();
		}

		// The menu the game's UIController shows, when that class is in the build and has one.
		static string CurrentMenu()
		{
			// Looked up by name in the assembly "Game"; null when that type cannot be found, and
			// the screen output then simply has no menu line.
			Type type = Type.GetType("UIController, Game");
			object ui = type == null ? null : type.GetProperty("Instance").GetValue(null);
			// The cast makes the comparison use UnityEngine.Object equality, which also treats a
			// destroyed instance as null.
			if (ui == null || (UnityEngine.Object)ui == null) return null;
			object state = type.GetProperty("currentState").GetValue(ui);
			if (state == null) return null;
			FieldInfo name = state.GetType().GetField("menuName");
			// Null when the state's type has no public menuName field.
			return name == null ? null : (string)name.GetValue(state);
		}

		// Active objects in hierarchy order.
		static List<GameObject> ActiveObjects()
		{
			List<GameObject> r = new List<GameObject>();
			// Only root objects start a walk; each walk adds the object and then its children
			// depth-first in child order.
			foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
				if (g.transform.parent == null) Collect(g.transform, r);
			return r;
		}

		static void Collect(Transform t, List<GameObject> into)
		{
			// An inactive object ends its branch, so nothing below it is listed even if it is
			// active itself.
			if (!t.gameObject.activeSelf) return;
			into.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), into);
		}

		static string PathOf(GameObject g)
		{
			string p = g.name;
			// Prepends each parent's name: Btn under Menu under "UI Root" gives "UI
			// Root/Menu/Btn".
			for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}
	}
}
