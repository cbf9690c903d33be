// Stands in for Soomla's key-value storage: balances and reward counts in soomla.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Soomla
{
	internal static class KeyValueStorage
	{
		static Dictionary<string, int> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "soomla.txt"); } }

		static Dictionary<string, int> Values
		{
			get
			{
				// Reloads when the data folder has changed (a test's own folder).
				if (values != null && loadedFrom == FilePath)
					return values;
				loadedFrom = FilePath;
				values = new Dictionary<string, int>();
				if (File.Exists(loadedFrom))
					foreach (string line in File.ReadAllLines(loadedFrom))
					{
						int tab = line.LastIndexOf('\t');
						if (tab > 0)
							values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
					}
				return values;
			}
		}

		internal static int Get(string key)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : 0;
		}

		internal static void Set(string key, int value)
		{
			Values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in values)
				lines.Add(kv.Key + "\t" + kv.Value);
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllLines(loadedFrom, lines);
		}
	}
}
