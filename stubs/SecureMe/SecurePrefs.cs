// Stands in for the SecureMe plug-in's SecurePrefs: values kept in memory and, on Save and when the app quits, in the file SecurePrefs.txt under Application.persistentDataPath (one "key<TAB>value" line each, both through SecureMe.Encrypt).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class SecurePrefs
{
	private static Dictionary<string, string> values;
	private static string loadedFrom;

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "SecurePrefs.txt"); }
	}

	private static Dictionary<string, string> Values
	{
		get
		{
			if (values == null || loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(loadedFrom))
				{
					foreach (var line in File.ReadAllLines(loadedFrom))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
						{
							values[SecureMe.Decrypt(line.Substring(0, tab))] = SecureMe.Decrypt(line.Substring(tab + 1));
						}
					}
				}
			}
			return values;
		}
	}

	public static SecureInt GetInt(string key, int defaultValue)
	{
		string value;
		int result;
		return Values.TryGetValue(key, out value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
	}

	public static void SetInt(string key, int value)
	{
		Values[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		string value;
		float result;
		return Values.TryGetValue(key, out value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
	}

	public static void SetFloat(string key, float value)
	{
		Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		string value;
		return Values.TryGetValue(key, out value) ? value : defaultValue;
	}

	public static void SetString(string key, string value)
	{
		Values[key] = value ?? "";
	}

	public static void Save()
	{
		var text = new StringBuilder();
		foreach (var pair in Values)
		{
			text.Append(SecureMe.Encrypt(pair.Key)).Append('\t').Append(SecureMe.Encrypt(pair.Value)).Append('\n');
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, text.ToString());
	}
}
