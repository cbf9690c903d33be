// Stands in for Unity's player loop: the frame on a virtual clock, the lifecycle messages, message dispatch by name, Destroy and Time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public const float FrameLength = 1f / 30f;
		internal const float Epsilon = 1e-5f;
		public static event Action OnFixedStep, OnFrame, OnReset;
		public static bool QuitRequested;
		internal static readonly object NoArg = new object();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> live = new List<Component>(), pendingStart = new List<Component>();
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly HashSet<MonoBehaviour> invokers = new HashSet<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static int suspend;
		static bool liveDirty;

		internal class Invocation { public string method; public float due, repeat; }

		internal class Msg { public MethodInfo m; public Type p; }
		internal class TypeInfo
		{
			public Msg Awake, Start, Update, LateUpdate, FixedUpdate, OnEnable, OnDisable, OnDestroy, OnGUI;
			public RequireComponent[] requires;
			public bool ticks;
		}
		static readonly Dictionary<Type, TypeInfo> infos = new Dictionary<Type, TypeInfo>();
		static readonly Dictionary<KeyValuePair<Type, string>, Msg[]> methods = new Dictionary<KeyValuePair<Type, string>, Msg[]>();

		internal static TypeInfo Info(Type t)
		{
			TypeInfo i;
			if (infos.TryGetValue(t, out i)) return i;
			i = new TypeInfo
			{
				Awake = Plain(t, "Awake"), Start = Plain(t, "Start"), Update = Plain(t, "Update"), LateUpdate = Plain(t, "LateUpdate"),
				FixedUpdate = Plain(t, "FixedUpdate"), OnEnable = Plain(t, "OnEnable"), OnDisable = Plain(t, "OnDisable"), OnDestroy = Plain(t, "OnDestroy"), OnGUI = Plain(t, "OnGUI"),
				requires = (RequireComponent[])t.GetCustomAttributes(typeof(RequireComponent), true)
			};
			i.ticks = i.Update != null || i.LateUpdate != null || i.FixedUpdate != null || i.OnGUI != null;
			return infos[t] = i;
		}
		static Msg Plain(Type t, string name) { foreach (Msg m in Methods(t, name)) if (m.p == null) return m; return null; }

		static Msg[] Methods(Type t, string name)
		{
			Msg[] r;
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(t, name);
			if (methods.TryGetValue(key, out r)) return r;
			List<Msg> l = new List<Msg>();
			for (Type b = t; b != null && b != typeof(Object); b = b.BaseType)
				foreach (MethodInfo m in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					Type p = ps.Length == 0 ? null : ps[0].ParameterType;
					if (!l.Exists(x => x.p == p)) l.Add(new Msg { m = m, p = p });
				}
			return methods[key] = l.ToArray();
		}

		internal static Msg FindMethod(Type t, string name, object arg)
		{
			Msg[] ms = Methods(t, name);
			if (ms.Length == 0) return null;
			if (arg == NoArg) { foreach (Msg m in ms) if (m.p == null) return m; return ms[0]; }
			foreach (Msg m in ms) if (m.p != null && (arg == null ? !m.p.IsValueType || Nullable.GetUnderlyingType(m.p) != null : m.p.IsInstanceOfType(arg))) return m;
			foreach (Msg m in ms) if (m.p == null) return m;
			return null;
		}

		internal static object Call(object target, Msg m, object arg)
		{
			object[] args = m.p == null ? null : new[] { arg == NoArg || arg == null ? (m.p.IsValueType ? Activator.CreateInstance(m.p) : null) : arg };
			try { return m.m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}
		static void Call(object target, Msg m) { if (m != null) Call(target, m, NoArg); }

		internal static bool Send(object target, string name) { return Send(target, name, NoArg); }
		internal static bool Send(object target, string name, object arg) { Msg m = FindMethod(target.GetType(), name, arg); if (m == null) return false; Call(target, m, arg); return true; }

		internal static void Message(GameObject go, string name, object arg, SendMessageOptions options, int dir)
		{
			List<GameObject> targets = new List<GameObject>();
			if (dir < 0) for (Transform t = go.transform; (object)t != null; t = t.parent) targets.Add(t.gameObject);
			else if (dir > 0) Collect(go, targets);
			else targets.Add(go);
			bool found = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && Send(c, name, arg)) found = true;
			}
			if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		static void Collect(GameObject g, List<GameObject> into) { into.Add(g); foreach (Transform t in g.transform.children) Collect(t.gameObject, into); }

		internal static void SendToAll(string name, object arg)
		{
			foreach (GameObject g in Live().ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) if (!c.destroyed) Send(c, name, arg);
		}

		internal static List<GameObject> Live()
		{
			List<GameObject> r = new List<GameObject>(objects.Count);
			foreach (GameObject g in objects) if (!g.destroyed && !g.isTemplate) r.Add(g);
			return r;
		}

		internal static IEnumerable<Object> Find(Type type)
		{
			foreach (GameObject g in Live())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				else foreach (Component c in g.components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		internal static void Activate(GameObject g)
		{
			if (suspend > 0 || g.destroyed) return;
			foreach (Component c in g.components.ToArray()) Activate(c);
			foreach (Transform t in g.transform.children.ToArray()) Activate(t.gameObject);
		}

		internal static void Activate(Component c)
		{
			if (suspend > 0 || c.destroyed) return;
			bool act = c.go.activeInHierarchy;
			if (act && !c.awoken) { c.awoken = true; Call(c, Info(c.GetType()).Awake); if (c.destroyed) return; act = c.go.activeInHierarchy; }
			Behaviour b = c as Behaviour;
			bool want = act && ((object)b == null || b.m_enabled);
			if (want && !c.enabledState)
			{
				c.enabledState = true;
				TypeInfo i = Info(c.GetType());
				if (i.ticks) { if (c.liveState == 0) live.Add(c); c.liveState = 1; }
				if (!c.started && (i.Start != null || i.ticks)) pendingStart.Add(c);
				Call(c, i.OnEnable);
			}
			else if (!want && c.enabledState)
			{
				c.enabledState = false;
				if (c.liveState == 1) { c.liveState = 2; liveDirty = true; }
				Call(c, Info(c.GetType()).OnDisable);
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (!act && (object)mb != null && mb.awoken && mb.coroutines != null && mb.coroutines.Count > 0) mb.StopAllCoroutines();
		}

		internal static void QueueDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if ((object)g != null)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(g, all);
				foreach (GameObject x in all) foreach (Component c in x.components.ToArray()) Disable(c);
				foreach (GameObject x in all) foreach (Component c in x.components.ToArray()) if (c.awoken && !c.destroyed) { c.awoken = false; Call(c, Info(c.GetType()).OnDestroy); }
				Transform p = g.transform.parent;
				if ((object)p != null) p.children.Remove(g.transform);
				foreach (GameObject x in all) { foreach (Component c in x.components) c.destroyed = true; x.destroyed = true; }
				return;
			}
			Component comp = o as Component;
			if ((object)comp != null)
			{
				// In this stub, destroying a Transform silently does nothing. Unity logs an error
				// saying the Transform component can't be destroyed.
				if (comp is Transform) return;
				Disable(comp);
				if (comp.awoken) Call(comp, Info(comp.GetType()).OnDestroy);
				comp.go.components.Remove(comp);
				comp.destroyed = true;
				return;
			}
			o.destroyed = true;
		}
		static void Disable(Component c)
		{
			if (c.enabledState) { c.enabledState = false; if (c.liveState == 1) { c.liveState = 2; liveDirty = true; } Call(c, Info(c.GetType()).OnDisable); }
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
		}

		internal static void Suspend(bool on) { suspend += on ? 1 : -1; }

		static void Compact()
		{
			if (!liveDirty) return;
			live.RemoveAll(c => { if (c.liveState == 2 || c.destroyed) { c.liveState = 0; return true; } return false; });
			liveDirty = false;
		}

		static void Tick(int which)
		{
			Compact();
			int n = live.Count;
			for (int k = 0; k < n; k++)
			{
				Component c = live[k];
				if (c.liveState != 1 || !c.started || c.destroyed) continue;
				TypeInfo i = Info(c.GetType());
				Call(c, which == 0 ? i.FixedUpdate : which == 1 ? i.Update : which == 2 ? i.LateUpdate : i.OnGUI);
			}
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				Component[] now = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (Component c in now)
					if (!c.destroyed && !c.started && c.enabledState) { c.started = true; Call(c, Info(c.GetType()).Start); }
			}
		}

		static void Raise(Action a)
		{
			if (a == null) return;
			foreach (Action d in a.GetInvocationList())
				try { d(); } catch (Exception e) { Debug.LogException(e); }
		}

		static void RunInvokes()
		{
			foreach (MonoBehaviour mb in new List<MonoBehaviour>(invokers))
			{
				if (mb.destroyed || mb.invokes == null || mb.invokes.Count == 0) { invokers.Remove(mb); continue; }
				foreach (Invocation inv in mb.invokes.ToArray())
				{
					if (inv.due > Time.time + Epsilon || !mb.invokes.Contains(inv)) continue;
					if (inv.repeat > 0f) inv.due += inv.repeat; else mb.invokes.Remove(inv);
					Msg m = FindMethod(mb.GetType(), inv.method, NoArg);
					if (m == null) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
					else Call(mb, m, NoArg);
				}
			}
		}

		public static void Step()
		{
			Input.NextFrame();
			Time.Advance(FrameLength);
			Application.LoadPending();
			RunStarts();
			// This loop has no cap on how many fixed steps it runs to catch up in one frame. Unity
			// bounds that catch-up with Time.maximumDeltaTime.
			while (Time.m_fixedTime + Time.fixedDeltaTime <= Time.m_time + Epsilon)
			{
				Time.m_fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				Tick(0);
				Raise(OnFixedStep);
				Coroutine.Resume(Coroutine.Phase.Fixed);
				Time.inFixed = false;
			}
			Tick(1);
			RunInvokes();
			Coroutine.Resume(Coroutine.Phase.Frame);
			Raise(OnFrame);
			Tick(2);
			GUI.BeginPass();
			Tick(3);
			GUI.EndPass();
			Coroutine.Resume(Coroutine.Phase.EndOfFrame);
			Flush();
		}

		static void Flush()
		{
			if (doomed.Count > 0)
			{
				float now = Time.time + Epsilon;
				List<KeyValuePair<Object, float>> due = doomed.FindAll(d => d.Value <= now);
				doomed.RemoveAll(d => d.Value <= now);
				foreach (KeyValuePair<Object, float> d in due) DestroyNow(d.Key);
			}
			objects.RemoveAll(g => g.destroyed);
			running.RemoveAll(c => c.done);
		}

		public static void Run(float seconds) { for (int n = Mathf.RoundToInt(seconds / FrameLength); n > 0 && !QuitRequested; n--) Step(); }

		public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

		public static void Reset()
		{
			// OnDisable/OnDestroy handlers may build new objects while the old ones go: repeat until none is left.
			int passes = 0;
			for (List<GameObject> all = Live(); all.Count > 0 && passes++ < 10; all = Live())
			{
				all.Reverse();
				foreach (GameObject g in all) if ((object)g.transform.parent == null || g.transform.parent.gameObject.destroyed) DestroyNow(g);
			}
			objects.RemoveAll(g => g.destroyed);
			live.Clear();
			pendingStart.Clear();
			running.Clear();
			invokers.Clear();
			doomed.Clear();
			suspend = 0;
			QuitRequested = false;
			Time.Reset();
			Application.Reset();
			Random.InitState(Random.seed0);
			Input.Reset();
			GUI.Reset();
			if (OnReset != null) OnReset();
		}
	}

	public static partial class Time
	{
		internal static float m_time, m_unscaled, m_fixedTime, m_delta, m_unscaledDelta;
		internal static bool inFixed;
		static float m_scale = 1f;
		public static float time { get { return inFixed ? m_fixedTime : m_time; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : m_delta; } }
		public static float unscaledTime { get { return m_unscaled; } }
		public static float unscaledDeltaTime { get { return m_unscaledDelta; } }
		/// <summary>
		/// In this stub, realtimeSinceStartup returns the virtual unscaled clock, which only moves
		/// when Advance is called. Unity returns real wall-clock time since launch.
		/// </summary>
		public static float realtimeSinceStartup { get { return m_unscaled; } }
		public static float fixedDeltaTime = 0.02f;
		/// <summary>
		/// In this stub, frameCount is a public field that any code can write. In Unity it is a
		/// read-only property.
		/// </summary>
		public static int frameCount;
		public static float timeScale { get { return m_scale; } set { m_scale = Mathf.Max(0f, value); } }
		internal static void Advance(float dt)
		{
			m_unscaledDelta = dt;
			// In this stub, every frame's delta is the dt handed in, scaled by timeScale, so
			// deltaTime never varies with load. Unity measures the real time each frame took.
			m_delta = dt * m_scale;
			m_unscaled += dt;
			m_time += m_delta;
			frameCount++;
		}
		internal static void Reset() { m_time = m_unscaled = m_fixedTime = m_delta = m_unscaledDelta = 0f; m_scale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; inFixed = false; }
	}
}
