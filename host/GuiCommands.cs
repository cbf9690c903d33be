using System.Text;
using UnityEngine;

namespace Host
{
	// IMGUI, as the SDK's demo and the test scenes draw it: `click TEXT` presses a button of the last OnGUI pass; `screen` lists the pass and the console lines since.
	public static partial class Commands
	{
		static readonly bool guiCommands = Add("click", Click);

		static string Click(string arg)
		{
			if (!GUI.Shown.Contains("button " + arg)) return "no IMGUI button " + arg;
			GUI.Click(arg);
			return "clicked " + arg;
		}

		// The labels and buttons of the last OnGUI pass, then what the scene has logged since the last screen; nothing where no OnGUI draws.
		static void GuiText(StringBuilder b)
		{
			if (GUI.Shown.Count == 0) return;
			foreach (string line in GUI.Shown) b.Append("\ngui ").Append(line);
			foreach (string line in Debug.TakeRecent()) b.Append("\nlog: ").Append(line);
		}
	}
}
