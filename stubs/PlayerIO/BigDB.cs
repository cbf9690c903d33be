// Stands in for PlayerIO's BigDB: each table is a JSON file {"indexes":{"<index>":"<property>"},"objects":{"<key>":{...}}}, read from the server folder until a save keeps it under <persistentDataPath>/BigDB.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace PlayerIOClient
{
	public class BigDB
	{
		public void Load(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
		{
			Table t = Table.Read(table);
			if (t == null) Later.Fail(errorCallback, "Unknown table: " + table);
			else if (!t.objects.ContainsKey(key)) Later.Fail(errorCallback, "No object with key '" + key + "' in table " + table);
			else
			{
				DatabaseObject o = t.Get(key);
				Later.Post(() => successCallback(o));
			}
		}

		public void LoadOrCreate(string table, string key, Callback<DatabaseObject> successCallback, Callback<PlayerIOError> errorCallback)
		{
			Table t = Table.Read(table);
			if (t == null) { Later.Fail(errorCallback, "Unknown table: " + table); return; }
			if (!t.objects.ContainsKey(key))
			{
				t.objects[key] = new JsonObject();
				t.Write();
			}
			DatabaseObject o = t.Get(key);
			Later.Post(() => successCallback(o));
		}

		/// <summary>The objects whose index property lies between start and stop (null: open), in ascending order, at most limit.</summary>
		public void LoadRange(string table, string index, object[] indexPath, object start, object stop, int limit,
			Callback<DatabaseObject[]> successCallback, Callback<PlayerIOError> errorCallback)
		{
			// This stub never reads indexPath. In PlayerIO it fixes the values of the leading
			// properties of a multi-property index, with the range then applied to the next
			// property. Here the range always applies to the index's single mapped property.
			Table t = Table.Read(table);
			string property = null;
			if (t == null) { Later.Fail(errorCallback, "Unknown table: " + table); return; }
			if (t.indexes == null || !t.indexes.TryGetValue(index, out property)) { Later.Fail(errorCallback, "Unknown index " + index + " on table " + table); return; }
			DatabaseObject[] found = t.objects.Select(kv => t.Get(kv.Key))
				.Where(o => o.values.ContainsKey(property) && o.values[property] != null
					&& (start == null || Compare(o.values[property], start) >= 0) && (stop == null || Compare(o.values[property], stop) <= 0))
				.OrderBy(o => o.values[property], Comparer<object>.Create(Compare)).Take(limit).ToArray();
			Later.Post(() => successCallback(found));
		}

		static int Compare(object a, object b)
		{
			if (a is string || b is string) return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
			return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
		}
	}

	public class DatabaseObject : IEnumerable<KeyValuePair<string, object>>
	{
		readonly string table, key;
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal DatabaseObject(string table, string key, JsonObject json)
		{
			this.table = table;
			this.key = key;
			foreach (KeyValuePair<string, JsonNode> p in json) values[p.Key] = Value(p.Value);
		}

		static object Value(JsonNode node)
		{
			if (node == null) return null;
			JsonElement e = node.GetValue<JsonElement>();
			switch (e.ValueKind)
			{
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					int i;
					long l;
					if (e.TryGetInt32(out i)) return i;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				default: return null;
			}
		}

		object Get(string property)
		{
			object v;
			if (!values.TryGetValue(property, out v)) throw new PlayerIOError("Property does not exist: " + property);
			return v;
		}

		public int GetInt(string property) { return Convert.ToInt32(Get(property)); }
		public int GetInt(string property, int defaultValue) { return values.ContainsKey(property) ? GetInt(property) : defaultValue; }
		public string GetString(string property) { return (string)Get(property); }

		public DateTime GetDateTime(string property, DateTime defaultValue)
		{
			object v;
			if (!values.TryGetValue(property, out v)) return defaultValue;
			return v is DateTime ? (DateTime)v : DateTime.Parse((string)v, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}

		public DatabaseObject Set(string property, int value) { values[property] = value; return this; }
		public DatabaseObject Set(string property, DateTime value) { values[property] = value; return this; }

		public void Save(Callback successCallback) { Save(successCallback, null); }

		public void Save(Callback successCallback, Callback<PlayerIOError> errorCallback)
		{
			Table t = Table.Read(table);
			if (t == null) { Later.Fail(errorCallback, "Unknown table: " + table); return; }
			JsonObject json = new JsonObject();
			foreach (KeyValuePair<string, object> p in values)
				json[p.Key] = p.Value is DateTime ? JsonValue.Create(((DateTime)p.Value).ToString("o", CultureInfo.InvariantCulture)) : JsonSerializer.SerializeToNode(p.Value);
			t.objects[key] = json;
			t.Write();
			Later.Post(() => { if (successCallback != null) successCallback(); });
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	class Table
	{
		public string name;
		public Dictionary<string, string> indexes;
		public JsonObject objects;
		JsonObject root;

		static string Kept(string name) { return Path.Combine(Application.persistentDataPath, "BigDB", name + ".json"); }

		/// <summary>The kept copy if a save made one, else the server's; null when the table exists in neither.</summary>
		public static Table Read(string name)
		{
			string path = Kept(name);
			if (!File.Exists(path)) path = Path.Combine(PlayerIO.ServerFolder, name + ".json");
			if (!File.Exists(path)) return null;
			JsonObject root = JsonNode.Parse(File.ReadAllText(path)).AsObject();
			JsonObject indexes = root["indexes"] as JsonObject;
			if (root["objects"] == null) root["objects"] = new JsonObject();
			return new Table
			{
				name = name, root = root, objects = root["objects"].AsObject(),
				indexes = indexes == null ? null : indexes.ToDictionary(p => p.Key, p => (string)p.Value)
			};
		}

		public DatabaseObject Get(string key) { return new DatabaseObject(name, key, objects[key].AsObject()); }

		public void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Kept(name)));
			File.WriteAllText(Kept(name), root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
