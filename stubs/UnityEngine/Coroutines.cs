// Stands in for Unity's coroutines and yield instructions: Coroutine, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal enum Phase { Frame, Fixed, EndOfFrame }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		object wait;
		int resumeFrame;
		float until;
		Coroutine child;
		List<Coroutine> waiters;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			if (owner.coroutines == null) owner.coroutines = new List<Coroutine>();
			owner.coroutines.Add(c);
			Engine.running.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			if (done) return;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (done) return;
			if (!more) { Finish(true); return; }
			wait = routine.Current;
			child = null;
			if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
			else if (wait is Coroutine) child = (Coroutine)wait;
			else if (wait is IEnumerator) child = Start(owner, (IEnumerator)wait, null);
			resumeFrame = Time.frameCount + 1;
			if (child != null && !child.done) { if (child.waiters == null) child.waiters = new List<Coroutine>(); child.waiters.Add(this); }
			else if (child != null || wait is IEnumerator) wait = null;
		}

		bool Ready(Phase p)
		{
			if (wait is WaitForFixedUpdate) return p == Phase.Fixed;
			if (wait is WaitForEndOfFrame) return p == Phase.EndOfFrame;
			if (p != Phase.Frame || Time.frameCount < resumeFrame) return false;
			if (wait is WaitForSeconds) return Time.time + Engine.Epsilon >= until;
			if (child != null) return child.done;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			return true;
		}

		internal void Finish(bool completed)
		{
			if (done) return;
			done = true;
			if (owner.coroutines != null) owner.coroutines.Remove(this);
			if (!completed || waiters == null) return;
			foreach (Coroutine w in waiters.ToArray()) if (!w.done && w.child == this) w.Step();
		}

		internal static void Resume(Phase p)
		{
			List<Coroutine> all = Engine.running;
			int n = all.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = all[i];
				if (!c.done && c.Ready(p)) c.Step();
			}
		}
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed partial class WaitForEndOfFrame : YieldInstruction { }
	public sealed partial class WaitForFixedUpdate : YieldInstruction { }

	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// In this stub, progress is fixed at 0.9 until isDone becomes true and then jumps to 1.
		/// Unity instead reports how far the load has really got.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}
