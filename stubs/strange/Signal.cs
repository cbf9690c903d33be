// Stands in for strange ioc's signals (strange.extensions.signal.impl): typed listeners, once-listeners, and the hook that runs bound commands.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
	public abstract class BaseSignal
	{
		readonly List<Delegate> listeners = new List<Delegate>();
		readonly List<Delegate> onceListeners = new List<Delegate>();
		internal Action<object[]> commandListener;
		public readonly Type[] ParameterTypes;

		protected BaseSignal(params Type[] parameterTypes)
		{
			ParameterTypes = parameterTypes;
		}

		protected void Add(Delegate listener)
		{
			if (listener != null && !listeners.Contains(listener))
				listeners.Add(listener);
		}

		protected void AddOnceListener(Delegate listener)
		{
			if (listener != null && !onceListeners.Contains(listener))
				onceListeners.Add(listener);
		}

		protected void Remove(Delegate listener)
		{
			listeners.Remove(listener);
			onceListeners.Remove(listener);
		}

		protected Delegate[] Take(object[] values)
		{
			var all = new List<Delegate>(listeners);
			all.AddRange(onceListeners);
			onceListeners.Clear();
			// Bound commands run here, before any listener. The listeners then called are the ones
			// present before the commands ran. Strange ioc calls the signal's listeners first and
			// its commands after them.
			if (commandListener != null)
				commandListener(values);
			return all.ToArray();
		}
	}

	public class Signal : BaseSignal
	{
		public void AddListener(Action listener) { Add(listener); }
		public void AddOnce(Action listener) { AddOnceListener(listener); }
		public void RemoveListener(Action listener) { Remove(listener); }

		public void Dispatch()
		{
			foreach (Action l in Take(new object[0])) l();
		}
	}

	public class Signal<T> : BaseSignal
	{
		public Signal() : base(typeof(T)) { }
		public void AddListener(Action<T> listener) { Add(listener); }
		public void AddOnce(Action<T> listener) { AddOnceListener(listener); }
		public void RemoveListener(Action<T> listener) { Remove(listener); }

		public void Dispatch(T a)
		{
			foreach (Action<T> l in Take(new object[] { a })) l(a);
		}
	}

	public class Signal<T, U> : BaseSignal
	{
		public Signal() : base(typeof(T), typeof(U)) { }
		public void AddListener(Action<T, U> listener) { Add(listener); }
		public void AddOnce(Action<T, U> listener) { AddOnceListener(listener); }
		public void RemoveListener(Action<T, U> listener) { Remove(listener); }

		public void Dispatch(T a, U b)
		{
			foreach (Action<T, U> l in Take(new object[] { a, b })) l(a, b);
		}
	}

	public class Signal<T, U, V> : BaseSignal
	{
		public Signal() : base(typeof(T), typeof(U), typeof(V)) { }
		public void AddListener(Action<T, U, V> listener) { Add(listener); }
		public void AddOnce(Action<T, U, V> listener) { AddOnceListener(listener); }
		public void RemoveListener(Action<T, U, V> listener) { Remove(listener); }

		public void Dispatch(T a, U b, V c)
		{
			foreach (Action<T, U, V> l in Take(new object[] { a, b, c })) l(a, b, c);
		}
	}
}
