/*
 * Drives the game from text lines. Every part of this partial class registers its commands through
 * Add from a static field initializer. Execute splits a line into a name and an argument and runs
 * the handler. It then advances the engine a few frames, so the command's effects are visible
 * before the next line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public static partial class Commands
	{
		public const int FramesAfterCommand = 3;
		static Dictionary<string, Func<string, string>> handlers;
		/// <summary>
		/// Registered with replace false, so a handler of the same name from another part wins
		/// whichever initializer runs first; the other parts register with the default replace
		/// true.
		/// </summary>
		static readonly bool coreCommands = Add("wait", Wait, false) && Add("quit", Quit, false) && Add("key", Key, false);

		static bool Add(string name, Func<string, string> handler, bool replace = true)
		{
			// Created lazily here rather than in its declaration, because the order in which the
			// partial files' static initializers run is not fixed and any of them may call Add
			// first.
			if (handlers == null) handlers = new Dictionary<string, Func<string, string>>();
			if (replace || !handlers.ContainsKey(name)) handlers[name] = handler;
			return true;
		}

		public static string Execute(string line)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			// Splits at the first space and trims the rest: "tap  Dialog/OkBtn " gives name "tap",
			// arg "Dialog/OkBtn"; an empty line gives name "" and an unknown-command reply.
			string name = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			Func<string, string> handler;
			if (!handlers.TryGetValue(name, out handler)) return "unknown command: " + name;
			string output = handler(arg);
			// Up to three frames after every command, cut short once a quit is requested, so Quit
			// returns without stepping further.
			for (int i = 0; i < FramesAfterCommand && !Engine.QuitRequested; i++) Engine.Step();
			return output;
		}

		static string Wait(string arg)
		{
			float seconds;
			// Parsed with the invariant culture, so "1.5" works and "1,5" or a negative value
			// returns the usage text without running.
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f) return "usage: wait SECONDS";
			Engine.Run(seconds);
			return "";
		}

		static string Quit(string arg)
		{
			Application.Quit();
			return "";
		}

		static string Key(string arg)
		{
			KeyCode key;
			if (!Enum.TryParse(arg, true, out key)) return "unknown key: " + arg;
			Input.Tap(key);
			return "";
		}
	}
}
