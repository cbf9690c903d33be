// Stands in for Unity's immediate-mode GUI (IMGUI): each frame's OnGUI pass is recorded (labels, buttons, spaces); a button answers true in the pass after GUI.Click named it.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		public static GUISkin skin = new GUISkin();
		static List<string> pass = new List<string>(), shown = new List<string>();
		static string click;

		// What the last OnGUI pass drew, one line each: "label TEXT" or "button TEXT".
		public static IList<string> Shown { get { return shown; } }

		// A finger on the button with this text: the next pass's GUILayout.Button(text) answers true.
		public static void Click(string text) { click = text; }

		internal static void BeginPass() { pass = new List<string>(); }

		internal static void EndPass()
		{
			shown = pass;
			click = null;
		}

		internal static bool Draw(string kind, string text)
		{
			pass.Add(kind + " " + text);
			if (kind != "button" || click != text) return false;
			click = null;
			return true;
		}

		internal static void Reset() { pass = new List<string>(); shown = new List<string>(); click = null; }
	}

	public static partial class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Draw("button", text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label", text); }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
