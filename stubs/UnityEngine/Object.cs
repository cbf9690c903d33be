// Stands in for UnityEngine.Object (identity, destroyed-equals-null, Destroy, Instantiate, finds), ScriptableObject, TextAsset and the engine's attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string m_assetName;
		internal bool destroyed;
		public HideFlags hideFlags;

		public string name
		{
			get { GameObject g = Owner; return (object)g != null ? g.m_name : m_assetName; }
			set { GameObject g = Owner; if ((object)g != null) g.m_name = value; else m_assetName = value; }
		}
		GameObject Owner
		{
			get { GameObject g = this as GameObject; return (object)g != null ? g : this is Component ? ((Component)this).go : null; }
		}
		public override int GetHashCode() { return id; }
		public override bool Equals(object o) { return o == null ? destroyed : o is Object && this == (Object)o; }
		public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.QueueDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// Unlike Unity, which only keeps root objects and warns for a child, this stub marks
			// the root of any given object as kept.
			if ((object)go != null) go.transform.root.gameObject.persistent = true;
		}

		public static Object Instantiate(Object original) { return Clone.Instantiate(original, null, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone.Instantiate(original, null, true, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { foreach (Object o in Engine.Find(typeof(T))) return (T)o; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object { List<T> r = new List<T>(); foreach (Object o in Engine.Find(typeof(T))) r.Add((T)o); return r.ToArray(); }
	}

	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Send(so, "Awake");
			Engine.Send(so, "OnEnable");
			return so;
		}
	}

	public partial class TextAsset : Object
	{
		readonly string m_text;
		public TextAsset() { }
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	public class ExecuteInEditMode : Attribute { }
	public class PropertyAttribute : Attribute { }
	/// <summary>
	/// The min and max given here are dropped, unlike Unity's RangeAttribute, which keeps them as
	/// fields.
	/// </summary>
	public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
}
