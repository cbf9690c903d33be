// Stands in for Unity's Instantiate: a serialize-and-clone copy of an object and its hierarchy that remaps references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Clone
	{
		static readonly Dictionary<KeyValuePair<Type, bool>, FieldInfo[]> fieldCache = new Dictionary<KeyValuePair<Type, bool>, FieldInfo[]>();

		internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = original as GameObject ?? (comp != null ? comp.gameObject : null);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			if ((object)src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = copy;
				CopyFields(original, copy, map, 0);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Engine.Suspend(true);
			try
			{
				root = CloneTree(src, null, map, pairs);
				root.m_name = src.m_name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map, 0);
				if ((object)parent != null) root.transform.SetParent(parent, false);
				if (placed) { root.transform.position = position; root.transform.rotation = rotation; }
			}
			finally { Engine.Suspend(false); }
			Engine.Activate(root);
			return (object)comp != null ? map[comp] : root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.m_name);
			if (src.transform is RectTransform) ((RectTransform)g.Attach(typeof(RectTransform))).CopyRect((RectTransform)src.transform);
			g.m_active = src.m_active;
			g.layer = src.layer;
			g.tag = src.tag;
			g.hideFlags = src.hideFlags;
			Transform t = g.transform, st = src.transform;
			if ((object)parent != null) { t.SetParent(parent, false); }
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if ((object)c == st || c.destroyed) continue;
				Component n = g.Attach(c.GetType());
				Behaviour b = n as Behaviour;
				if ((object)b != null) b.m_enabled = ((Behaviour)c).m_enabled;
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform ch in st.children) CloneTree(ch.gameObject, t, map, pairs);
			return g;
		}

		static FieldInfo[] Fields(Type t, bool fi)
		{
			FieldInfo[] r;
			KeyValuePair<Type, bool> key = new KeyValuePair<Type, bool>(t, fi);
			if (fieldCache.TryGetValue(key, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type b = t; b != null && b != typeof(MonoBehaviour) && b != typeof(Behaviour) && b != typeof(Component) && b != typeof(Object) && b != typeof(object); b = b.BaseType)
			{
				bool builtIn = b.Assembly == typeof(Object).Assembly && b.Namespace != null && b.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !builtIn) continue;
					if (fi && Array.Exists(f.GetCustomAttributes(false), a => a.GetType().Name == "NotSerializedAttribute")) continue;
					if (builtIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false) || fi && f.Name.StartsWith("<")) l.Add(f);
				}
			}
			return fieldCache[key] = l.ToArray();
		}

		static bool FullInspector(Type t)
		{
			for (Type b = t; b != null; b = b.BaseType) if (b.Namespace == "FullInspector") return true;
			return false;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth, bool fi = false)
		{
			// Objects nested below this depth keep the new instance's own values, a shallower
			// limit than the ten levels Unity's serializer copies.
			if (depth > 7) return;
			fi = fi || FullInspector(src.GetType());
			foreach (FieldInfo f in Fields(src.GetType(), fi))
			{
				object c;
				if (Value(f.GetValue(src), f.FieldType, map, depth, fi, out c)) f.SetValue(dst, c);
			}
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false)
				|| t.Assembly == typeof(Object).Assembly && t.IsValueType || t.IsArray && t.GetArrayRank() == 1 && Serializable(t.GetElementType())
				|| t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
		}

		static bool Value(object v, Type declared, Dictionary<Object, Object> map, int depth, bool fi, out object copy)
		{
			copy = v;
			if (v == null) return fi || typeof(Object).IsAssignableFrom(declared);
			Type t = v.GetType();
			Object o = v as Object;
			if ((object)o != null) { Object m; if (map.TryGetValue(o, out m)) copy = m; return true; }
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (v is Delegate || !fi && !Serializable(t) && !Serializable(declared)) return false;
			object e;
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) if (Value(a.GetValue(i), t.GetElementType(), map, depth, fi, out e)) n.SetValue(e, i);
				copy = n;
				return true;
			}
			if (v is IDictionary)
			{
				// Dictionaries are copied entry by entry here, while Unity does not serialize
				// dictionary fields, so its Instantiate leaves them as the new object's
				// constructor made them.
				IDictionary dict = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry x in (IDictionary)v) { object k; if (Value(x.Key, typeof(object), map, depth, fi, out k) && k != null) dict[k] = Value(x.Value, typeof(object), map, depth, fi, out e) ? e : null; }
				copy = dict;
				return true;
			}
			if (v is IList && t.IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object x in (IList)v) l.Add(Value(x, et, map, depth, fi, out e) ? e : null);
				copy = l;
				return true;
			}
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			object d = t.IsValueType ? v : Activator.CreateInstance(t, true);
			CopyFields(v, d, map, depth + 1, fi);
			copy = d;
			return true;
		}
	}
}
