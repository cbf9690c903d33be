/*
 * Boots the game into a start scene, then reads text commands one per line from a script file or
 * standard input and prints each non-empty reply until input ends or the engine asks to quit.
 */
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dir = AppContext.BaseDirectory, scene = Boot.FirstScene;
			// For example, "--scene MenuScene cmds.txt" starts MenuScene and leaves cmds.txt as
			// the command script.
			if (args.Length > 1 && args[0] == "--scene")
			{
				scene = args[1];
				args = args[2..];
			}
			Boot.Launch(Path.Combine(dir, "data"), Path.Combine(dir, "StreamingAssets"), scene);
			TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
			string line;
			while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				string output = Commands.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
			Application.Quit();
			return 0;
		}
	}
}
