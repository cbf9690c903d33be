// Stands in for UnityEngine.GameObject (activation, tags, layers, components, messages) and adds Prefab, the host's way to build templates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GameObject : Object
	{
		internal string m_name;
		internal readonly List<Component> components = new List<Component>();
		internal bool m_active = true, persistent, template;
		Transform m_transform;
		/// <summary>
		/// In this stub, layer is a plain field, so any int is stored as given. Unity rejects
		/// values outside 0 to 31 with an error.
		/// </summary>
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			m_name = name;
			m_transform = (Transform)Attach(typeof(Transform));
			Engine.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy { get { Transform p = m_transform.parent; return m_active && ((object)p == null ? !template : p.gameObject.activeInHierarchy); } }
		internal bool isTemplate { get { return m_transform.root.gameObject.template; } }
		/// <summary>
		/// In this stub, tags are compared as plain strings, and the tag field accepts any text.
		/// Unity reports an error for a tag that is not defined in the project.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (m_active == value || destroyed) return;
			m_active = value;
			Engine.Activate(this);
		}

		internal Component Attach(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			if ((object)m_transform != null && c is Transform) { TakeTransform((Transform)c); return c; }
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in Engine.Info(type).requires)
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && (object)GetComponent(t) == null) AddComponent(t);
			Component c = Attach(type);
			Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (Component c in components) if (c.GetType().Name == type) return c; return null; }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in components) if (c is T) r.Add((T)(object)c); return r.ToArray(); }
		public Component[] GetComponents(Type type) { List<Component> r = new List<Component>(); foreach (Component c in components) if (type.IsInstanceOfType(c)) r.Add(c); return r.ToArray(); }

		public T GetComponentInChildren<T>() { foreach (T c in InChildren<T>(false)) return c; return default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return new List<T>(InChildren<T>(includeInactive)).ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); result.AddRange(InChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in InChildren<Component>(false)) if (type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}
		IEnumerable<T> InChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !isTemplate) yield break;
			if (!includeInactive && !m_active) yield break;
			foreach (Component c in components.ToArray()) if (c is T) yield return (T)(object)c;
			foreach (Transform t in m_transform.children.ToArray())
				foreach (T c in t.gameObject.InChildren<T>(includeInactive)) yield return c;
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; (object)t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy || isTemplate) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, Engine.NoArg, options, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Message(this, methodName, value, options, 0); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, Engine.NoArg, options, -1); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Message(this, methodName, Engine.NoArg, options, 1); }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/'), first = path.Split('/')[0];
				foreach (GameObject g in Engine.Live()) if ((object)g.transform.parent == null && g.m_name == first && g.activeInHierarchy)
					{ Transform t = path == first ? g.transform : g.transform.Find(path.Substring(first.Length + 1)); if ((object)t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
				return null;
			}
			foreach (GameObject g in Engine.Live()) if (g.m_name == name && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { foreach (GameObject g in Engine.Live()) if (g.tag == tag && g.activeInHierarchy) return g; return null; }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject g in Engine.Live()) if (g.tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}
	}

	public static class Prefab
	{
		public static GameObject Create(string name) { GameObject g = new GameObject(name); g.template = true; return g; }
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject g = new GameObject(name);
			g.transform.SetParent(parent.transform, false);
			return g;
		}
	}
}
