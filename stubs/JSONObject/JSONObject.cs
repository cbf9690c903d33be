// Stands in for the JSONObject plug-in: a JSON text parsed into a tree (objects keep their keys in order beside their values in list).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public List<string> keys;
	public List<JSONObject> list;
	public string str;
	public double n;
	public long i;
	public bool b;

	public float f
	{
		get { return (float)n; }
	}

	public JSONObject(string text)
	{
		int at = 0;
		Parse(text, ref at);
		Skip(text, ref at);
		if (at != text.Length)
		{
			throw new FormatException("JSON: unexpected text at " + at);
		}
	}

	private JSONObject()
	{
	}

	public JSONObject this[string key]
	{
		get
		{
			int index = keys == null ? -1 : keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}
	}

	private void Parse(string s, ref int at)
	{
		Skip(s, ref at);
		if (at >= s.Length)
		{
			throw new FormatException("JSON: unexpected end");
		}
		char c = s[at];
		if (c == '{' || c == '[')
		{
			type = c == '{' ? Type.OBJECT : Type.ARRAY;
			char end = c == '{' ? '}' : ']';
			list = new List<JSONObject>();
			if (type == Type.OBJECT)
			{
				keys = new List<string>();
			}
			at++;
			Skip(s, ref at);
			if (at < s.Length && s[at] == end)
			{
				at++;
				return;
			}
			while (true)
			{
				if (type == Type.OBJECT)
				{
					Skip(s, ref at);
					keys.Add(ReadString(s, ref at));
					Skip(s, ref at);
					Expect(s, ref at, ':');
				}
				var value = new JSONObject();
				value.Parse(s, ref at);
				list.Add(value);
				Skip(s, ref at);
				if (at < s.Length && s[at] == ',')
				{
					at++;
					continue;
				}
				Expect(s, ref at, end);
				return;
			}
		}
		if (c == '"')
		{
			type = Type.STRING;
			str = ReadString(s, ref at);
		}
		else if (Word(s, ref at, "true"))
		{
			type = Type.BOOL;
			b = true;
		}
		else if (Word(s, ref at, "false"))
		{
			type = Type.BOOL;
		}
		else if (Word(s, ref at, "null"))
		{
			type = Type.NULL;
		}
		else
		{
			int start = at;
			while (at < s.Length && "+-.eE0123456789".IndexOf(s[at]) >= 0)
			{
				at++;
			}
			string number = s.Substring(start, at - start);
			// A value that does not parse as a number throws FormatException in this stub, unlike
			// the JSONObject plug-in, which logs a warning and leaves the node NULL.
			if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out n))
			{
				throw new FormatException("JSON: bad value at " + start);
			}
			type = Type.NUMBER;
			if (!long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			{
				i = (long)n;
			}
		}
	}

	private static string ReadString(string s, ref int at)
	{
		Expect(s, ref at, '"');
		var sb = new StringBuilder();
		while (true)
		{
			if (at >= s.Length)
			{
				throw new FormatException("JSON: unterminated string");
			}
			char c = s[at++];
			if (c == '"')
			{
				return sb.ToString();
			}
			if (c != '\\')
			{
				sb.Append(c);
				continue;
			}
			c = s[at++];
			switch (c)
			{
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u':
					sb.Append((char)int.Parse(s.Substring(at, 4), NumberStyles.HexNumber));
					at += 4;
					break;
				default: sb.Append(c); break;
			}
		}
	}

	private static bool Word(string s, ref int at, string word)
	{
		if (string.CompareOrdinal(s, at, word, 0, word.Length) != 0)
		{
			return false;
		}
		at += word.Length;
		return true;
	}

	private static void Expect(string s, ref int at, char c)
	{
		if (at >= s.Length || s[at] != c)
		{
			throw new FormatException("JSON: expected '" + c + "' at " + at);
		}
		at++;
	}

	private static void Skip(string s, ref int at)
	{
		while (at < s.Length && char.IsWhiteSpace(s[at]))
		{
			at++;
		}
	}
}
