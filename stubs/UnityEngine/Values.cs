// Stands in for the engine parts that only hold values here: rendering, camera, audio, particles, screen, input, quality, system info, the Android bridge (the SDK's locale and device id answered from this machine), Gizmos and the immediate-mode GUI.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Unity gives the renderer its own copy of the shared material on first use; this stub
		/// returns the shared material itself, and creates one with no shader when there is none.
		/// </summary>
		public Material material { get { return sharedMaterial ?? (sharedMaterial = new Material((Shader)null)); } set { sharedMaterial = value; } }
		public string sortingLayerName = "Default";
	}

	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public partial class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; }
	}

	public partial class Shader : Object { }

	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public partial class Texture2D : Texture
	{
		byte[] png;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// Unlike Unity, which also takes JPG and decodes the pixels, this stub accepts only data
		/// whose bytes 1 to 3 spell PNG and keeps it as is. It reads width and height from the
		/// big-endian IHDR fields at offsets 16 and 20.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			png = data;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
		/// <summary>
		/// Unity encodes the texture's current pixels; this stub returns the loaded bytes
		/// unchanged, or null when nothing was loaded. ReadPixels and Apply change nothing.
		/// </summary>
		public byte[] EncodeToPNG() { return png; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public partial class Sprite : Object
	{
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
		public Rect rect;
		public Texture2D texture;
	}

	public partial class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public static Camera main
		{
			get { foreach (Object o in Engine.Find(typeof(Camera))) { Camera c = (Camera)o; if (c.enabled && c.CompareTag("MainCamera")) return c; } return null; }
		}
		public static Camera[] allCameras
		{
			get { List<Camera> r = new List<Camera>(); foreach (Object o in Engine.Find(typeof(Camera))) if (((Camera)o).enabled) r.Add((Camera)o); return r.ToArray(); }
		}
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public int pixelWidth { get { return Mathf.RoundToInt(pixelRect.width); } }
		public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }
		/// <summary>
		/// Always projects orthographically, even when orthographic is false, unlike Unity.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			Rect r = pixelRect;
			return new Vector3(r.x + (l.x / (orthographicSize * aspect) + 1f) * r.width / 2f, r.y + (l.y / orthographicSize + 1f) * r.height / 2f, l.z);
		}
	}

	public partial class GUIText : Behaviour
	{
		public string text;
		public Color color = Color.white;
	}

	public static partial class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public partial class AudioClip : Object
	{
		public float length;
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f, pitch = 1f, time;
		bool playing;
		public bool isPlaying { get { return playing && (loop || (object)clip == null || time < clip.length); } }
		public void Play() { playing = true; time = 0f; }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; time = 0f; }
		/// <summary>
		/// Plays nothing, unlike Unity.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void PlayOneShot(AudioClip clip) { }
		void Update() { if (playing) time += Time.deltaTime * pitch; }
	}

	public partial class ParticleSystem : Component
	{
		public partial struct Particle
		{
			public Vector3 position, velocity;
			public float lifetime, startLifetime;
		}
		public bool enableEmission = true;
		public int maxParticles = 1000;
		Particle[] particles = new Particle[0];
		public int particleCount { get { return particles.Length; } }
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play and Simulate neither emit nor move particles; the only particles are those passed
		/// to SetParticles.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		public void Simulate(float t, bool withChildren, bool restart) { isPlaying = false; }
		public int GetParticles(Particle[] into)
		{
			int n = Math.Min(into.Length, particles.Length);
			Array.Copy(particles, into, n);
			return n;
		}
		public void SetParticles(Particle[] from, int size)
		{
			particles = new Particle[Math.Min(size, maxParticles)];
			Array.Copy(from, particles, particles.Length);
		}
	}

	public static partial class Screen
	{
		public static int width = 1280, height = 720;
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static partial class Input
	{
		static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
		/// <summary>
		/// Keys come only from Tap: a tapped key reads as down after the next NextFrame and as up
		/// after the one following it.
		/// </summary>
		public static void Tap(KeyCode key) { queued.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		internal static void NextFrame()
		{
			up.Clear();
			up.UnionWith(down);
			down.Clear();
			down.UnionWith(queued);
			queued.Clear();
		}
		internal static void Reset() { queued.Clear(); down.Clear(); up.Clear(); acceleration = new Vector3(0f, 0f, -1f); }
	}

	public static partial class QualitySettings
	{
		static int level = 2;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static partial class SystemInfo
	{
		public static string deviceModel { get { return "Headless"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		// The machine name's digest, the same at every launch (string.GetHashCode changes with the process).
		public static string deviceUniqueIdentifier { get { return "headless-" + Convert.ToHexString(
			System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName)), 0, 4).ToLower(); } }
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return "Unknown"; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	// The Android bridge: the SDK's device helpers answer with this machine's locale and id (the C locale is English, with no country); other Java calls answer nothing.
	public partial class AndroidJavaObject : IDisposable
	{
		readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			bool invariant = culture.Name.Length == 0;
			switch (className + "." + methodName)
			{
				case "com.fentaza.util.LocaleDetector.GetLanguage": return (T)(object)(invariant ? "en" : culture.TwoLetterISOLanguageName);
				case "com.fentaza.util.LocaleDetector.GetLocale": return (T)(object)(invariant || culture.IsNeutralCulture ? "" : new System.Globalization.RegionInfo(culture.Name).TwoLetterISORegionName);
				case "com.fentaza.util.DeviceInfo.GetUUID": return (T)(object)SystemInfo.deviceUniqueIdentifier;
			}
			return default(T);
		}
		public void Dispose() { }
	}

	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public static partial class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public partial class GUIStyle { public int fontSize; }
	public partial class GUISkin { public GUIStyle label = new GUIStyle(); }
	public partial class GUILayoutOption { }
}

namespace UnityEngine.Analytics
{
	internal static class Analytics { }
}

namespace UnityEngine.Rendering
{
	internal static class Rendering { }
}
