// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, enabledState;
		internal int liveState;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		/// <summary>
		/// Compares strings only, while Unity logs an error for a tag that is not defined in its
		/// tag list.
		/// </summary>
		public bool CompareTag(string t) { return go.tag == t; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { go.GetComponentsInChildren(includeInactive, result); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
	}

	public partial class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; if ((object)go != null && !destroyed) Engine.Activate(this); }
		}
		public bool isActiveAndEnabled { get { return m_enabled && (object)go != null && go.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines;
		internal List<Engine.Invocation> invokes;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, Engine.NoArg); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			Engine.Msg m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Coroutine.Start(this, (IEnumerator)Engine.Call(this, m, value), methodName);
		}
		public void StopCoroutine(IEnumerator routine) { Stop(c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Stop(c => c == routine); }
		public void StopCoroutine(string methodName) { Stop(c => c.method == methodName); }
		public void StopAllCoroutines() { Stop(c => true); }
		void Stop(Predicate<Coroutine> match)
		{
			if (coroutines == null) return;
			foreach (Coroutine c in coroutines.ToArray()) if (match(c)) c.Finish(false);
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			if (invokes == null) invokes = new List<Engine.Invocation>();
			invokes.Add(new Engine.Invocation { method = methodName, due = Time.time + time, repeat = repeatRate });
			Engine.invokers.Add(this);
		}
		public void CancelInvoke() { if (invokes != null) invokes.Clear(); }
		public void CancelInvoke(string methodName) { if (invokes != null) invokes.RemoveAll(i => i.method == methodName); }
	}
}
