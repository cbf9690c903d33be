// Stands in for UnityEngine.Application (scenes by name, data folders, Quit), Resources, PlayerPrefs, Debug and WWW (local files only).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static partial class Application
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static string pending;
		static AsyncOperation pendingOp;
		static string m_persistent = Path.GetFullPath("data"), m_streaming = Path.GetFullPath("StreamingAssets");
		public static int loadedLevel { get; private set; } = -1;
		public static string loadedLevelName { get; private set; } = "";
		/// <summary>
		/// Unity picks a per-user folder for each platform, but here it is the folder named data
		/// under the working directory until SetDataPaths changes it.
		/// </summary>
		public static string persistentDataPath { get { return m_persistent; } }
		public static string streamingAssetsPath { get { return m_streaming; } }
		public static int targetFrameRate = -1;
		public static readonly List<string> openedURLs = new List<string>();

		public static void RegisterScene(string name, Action build)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}
		public static void SetDataPaths(string persistent, string streaming)
		{
			m_persistent = Path.GetFullPath(persistent);
			m_streaming = Path.GetFullPath(streaming);
			Directory.CreateDirectory(m_persistent);
			PlayerPrefs.Unload();
		}

		public static void LoadLevel(string name) { pending = name; pendingOp = null; }
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return pendingOp = new AsyncOperation(); }

		internal static void LoadPending()
		{
			if (pending == null) return;
			string name = pending;
			AsyncOperation op = pendingOp;
			pending = null;
			pendingOp = null;
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			List<GameObject> old = Engine.Live();
			old.Reverse();
			foreach (GameObject g in old) if ((object)g.transform.parent == null && !g.persistent) Engine.DestroyNow(g);
			loadedLevel = index;
			loadedLevelName = name;
			Engine.Suspend(true);
			try { scenes[index].Value(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Engine.Suspend(false); }
			foreach (GameObject g in Engine.Live()) if ((object)g.transform.parent == null) Engine.Activate(g);
			Engine.SendToAll("OnLevelWasLoaded", index);
			if (op != null) op.isDone = true;
		}

		public static void Quit()
		{
			if (Engine.QuitRequested) return;
			Engine.SendToAll("OnApplicationQuit", Engine.NoArg);
			// The engine writes the game's prefs as it quits, SecureMe's too.
			SecurePrefs.Save();
			Engine.QuitRequested = true;
		}
		/// <summary>
		/// Only records the address in openedURLs and opens nothing, unlike Unity, which hands it
		/// to the browser.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); }

		internal static void Reset()
		{
			pending = null;
			pendingOp = null;
			loadedLevel = -1;
			loadedLevelName = "";
			openedURLs.Clear();
		}
	}

	public static partial class Resources
	{
		static readonly Dictionary<string, List<Object>> assets = new Dictionary<string, List<Object>>();
		public static void Register(string path, Object asset)
		{
			List<Object> l;
			if (!assets.TryGetValue(path, out l)) assets[path] = l = new List<Object>();
			if (asset.name == null) asset.name = path.Substring(path.LastIndexOf('/') + 1);
			l.Add(asset);
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			List<Object> l;
			if (path == null || !assets.TryGetValue(path, out l)) return null;
			foreach (Object o in l) if (o && type.IsInstanceOfType(o)) return o;
			foreach (Object o in l) if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
			return null;
		}
		/// <summary>
		/// Unloads nothing and reports done at once.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static partial class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) prefs[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return prefs;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}
		internal static void Unload() { prefs = null; }
		static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Prefs) b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, b.ToString());
		}
		/// <summary>
		/// Every set writes the whole file at once, while Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit, and its Save is public.
		/// </summary>
		static void Set(string key, string value) { Prefs[key] = value; Save(); }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
	}

	public static partial class Debug
	{
		/// <summary>
		/// Always true here, while in Unity only the editor and development builds return true.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		static readonly Queue<string> recent = new Queue<string>();
		public static void Log(object message) { Write("" + message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception exception) { Write("Exception: " + exception); }

		// The console: every line goes to standard error; the last hundred are kept for a reader (the host's screen of an IMGUI scene).
		static void Write(string line)
		{
			Console.Error.WriteLine(line);
			recent.Enqueue(line);
			if (recent.Count > 100) recent.Dequeue();
		}

		// The lines logged since the last call.
		public static List<string> TakeRecent()
		{
			List<string> lines = new List<string>(recent);
			recent.Clear();
			return lines;
		}
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public partial class WWW : IDisposable
	{
		public readonly string url;
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// The file is read at once in the constructor, so isDone is already true, and an address
		/// with any scheme other than file fails with an error instead of downloading as Unity's
		/// WWW would.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			isDone = true;
			string path = url.StartsWith("file://") ? Uri.UnescapeDataString(url.Substring(7)) : url;
			if (path.Contains("://")) { error = "Cannot connect to destination host"; return; }
			// A relative address (the server stand-in's images) is a file beside the executable.
			if (!System.IO.Path.IsPathRooted(path)) path = System.IO.Path.Combine(AppContext.BaseDirectory, path);
			try { bytes = System.IO.File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; }
		}
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); if (bytes != null) t.LoadImage(bytes); return t; } }
		public void Dispose() { }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}
}
