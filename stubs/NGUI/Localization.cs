// Stands in for NGUI's Localization: a key -> text table per language, read from the CSV text asset "Localization" in Resources (header "KEY,<language>,...").
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static TextAsset loaded;
	static Dictionary<string, string[]> table;
	static List<string> languages;
	public static string language;

	// The text for key in the current language (the first column when the language has none); the key itself when there is no entry.
	public static string Get(string key)
	{
		if (key == null || !Load()) return key;
		string[] row;
		if (!table.TryGetValue(key, out row)) return key;
		int col = language == null ? 0 : Mathf.Max(0, languages.IndexOf(language));
		return col < row.Length && row[col].Length > 0 ? row[col] : key;
	}

	static bool Load()
	{
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) return false;
		if ((object)asset == loaded) return true;
		loaded = asset;
		table = new Dictionary<string, string[]>();
		languages = null;
		foreach (List<string> fields in ReadCsv(asset.text))
		{
			if (fields.Count < 2 || fields[0].Length == 0) continue;
			if (languages == null) { languages = fields.GetRange(1, fields.Count - 1); continue; }
			table[fields[0]] = fields.GetRange(1, fields.Count - 1).ToArray();
		}
		if (languages == null) languages = new List<string>();
		return true;
	}

	// Comma-separated fields, "quoted" when they hold commas, quotes ("") or line breaks; a literal \n in a field is a line break.
	static IEnumerable<List<string>> ReadCsv(string text)
	{
		List<string> fields = new List<string>();
		StringBuilder f = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"') f.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') { f.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { fields.Add(f.Replace("\\n", "\n").ToString()); f.Length = 0; }
			else if (c == '\n')
			{
				fields.Add(f.Replace("\\n", "\n").ToString().TrimEnd('\r'));
				f.Length = 0;
				yield return fields;
				fields = new List<string>();
			}
			else f.Append(c);
		}
	}
}
