// Stands in for UnityEngine.Events: UnityEvent and UnityEvent<T> with working listeners, and the inspector's persistent calls (a target's method by name, kept through Instantiate).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
	}

	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();
		[SerializeField] List<PersistentCall> persistent = new List<PersistentCall>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void AddPersistentListener(Object target, string method) { persistent.Add(new PersistentCall { target = target, method = method }); }
		/// <summary>
		/// Runtime listeners run before the persistent calls here, whereas Unity runs the
		/// persistent calls first.
		/// </summary>
		public void Invoke()
		{
			foreach (UnityAction c in calls.ToArray()) c();
			foreach (PersistentCall p in persistent)
				p.target.GetType().GetMethod(p.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(p.target, null);
		}
	}

	public abstract class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
	}
}
