// Stands in for DaikonForge Tween's TweenBase: states, callbacks, pooling and the per-frame ticking.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DaikonForge.Tween
{
	public enum TweenState { Idle, Started, Playing, Paused, Stopped }

	public enum TweenUpdateType { Update, TimeScaleIndependent, FixedUpdate }

	public delegate void TweenCallback(TweenBase sender);

	public abstract class TweenBase
	{
		static readonly List<TweenBase> active = new List<TweenBase>();

		static TweenBase()
		{
			Engine.OnFrame += () => Tick(false);
			Engine.OnFixedStep += () => Tick(true);
			Engine.OnReset += active.Clear;
		}

		static void Tick(bool fixedStep)
		{
			foreach (var tween in active.ToArray())
			{
				if (!active.Contains(tween) || (tween.updateType == TweenUpdateType.FixedUpdate) != fixedStep)
					continue;
				if (tween.State != TweenState.Started && tween.State != TweenState.Playing)
					continue;
				try
				{
					tween.Advance(fixedStep ? Time.fixedDeltaTime : tween.updateType == TweenUpdateType.TimeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		public TweenState State { get; protected set; }
		protected float delay, duration = 1f, elapsed;
		protected bool autoCleanup, pooled;
		internal TweenUpdateType updateType;
		protected TweenCallback started, stopped, completed;
		internal TweenGroup owner;
		TweenState pausedIn;

		public TweenBase Play()
		{
			elapsed = 0f;
			State = TweenState.Started;
			if (started != null)
				started(this);
			Run();
			return this;
		}

		protected virtual void Run()
		{
			if (!active.Contains(this))
				active.Add(this);
		}

		protected virtual void Advance(float dt)
		{
			elapsed += dt;
			if (elapsed < delay)
				return;
			if (State == TweenState.Started)
			{
				State = TweenState.Playing;
				Begin();
			}
			float t = duration > 0f ? Mathf.Min((elapsed - delay) / duration, 1f) : 1f;
			Evaluate(t);
			if (t >= 1f)
				Finish(true);
		}

		protected virtual void Begin() { }

		protected virtual void Evaluate(float t) { }

		public TweenBase Stop()
		{
			if (State != TweenState.Idle && State != TweenState.Stopped)
				Finish(false);
			return this;
		}

		protected void Finish(bool complete)
		{
			State = TweenState.Stopped;
			active.Remove(this);
			if (stopped != null)
				stopped(this);
			if (complete && completed != null)
				completed(this);
			if (owner != null)
				owner.ChildDone();
			if (autoCleanup)
				Release();
		}

		public void Pause()
		{
			if (State == TweenState.Started || State == TweenState.Playing)
			{
				pausedIn = State;
				State = TweenState.Paused;
			}
		}

		public void Resume()
		{
			if (State == TweenState.Paused)
				State = pausedIn;
		}

		public void FastForward()
		{
			if (State != TweenState.Started && State != TweenState.Playing)
				return;
			if (State == TweenState.Started)
				Begin();
			Evaluate(1f);
			Finish(true);
		}

		public void Release()
		{
			if (pooled)
				return;
			active.Remove(this);
			State = TweenState.Idle;
			delay = elapsed = 0f;
			duration = 1f;
			autoCleanup = false;
			updateType = TweenUpdateType.Update;
			started = stopped = completed = null;
			owner = null;
			pooled = true;
			Reset();
		}

		protected abstract void Reset();
	}

	public abstract class TweenBase<TSelf> : TweenBase where TSelf : TweenBase<TSelf>
	{
		protected static readonly Stack<TSelf> pool = new Stack<TSelf>();

		protected static TSelf Take(Func<TSelf> create)
		{
			var tween = pool.Count > 0 ? pool.Pop() : create();
			tween.pooled = false;
			return tween;
		}

		protected override void Reset()
		{
			pool.Push((TSelf)this);
		}

		public TSelf SetDelay(float seconds) { delay = seconds; return (TSelf)this; }

		public TSelf SetDuration(float seconds) { duration = seconds; return (TSelf)this; }

		public TSelf SetAutoCleanup(bool cleanup) { autoCleanup = cleanup; return (TSelf)this; }

		public TSelf SetUpdateType(TweenUpdateType type) { updateType = type; return (TSelf)this; }

		public TSelf OnStarted(TweenCallback callback) { started = callback; return (TSelf)this; }

		public TSelf OnStopped(TweenCallback callback) { stopped = callback; return (TSelf)this; }

		public TSelf OnCompleted(TweenCallback callback) { completed = callback; return (TSelf)this; }

		public new TSelf Stop() { base.Stop(); return (TSelf)this; }

		public TSelf Rewind() { elapsed = 0f; return (TSelf)this; }
	}
}
