// Stands in for DOTween (DG.Tweening) as the SDK's views use it: every tween ends at once and then runs its OnComplete.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		internal float duration;

		public Tween OnComplete(Action action)
		{
			action();
			return this;
		}

		// Every tween here has ended by the time a caller holds it.
		public bool IsActive()
		{
			return false;
		}

		public void Kill(bool complete = false)
		{
		}
	}

	public class Tweener : Tween
	{
		internal Action undo;

		public Tweener From()
		{
			undo();
			return this;
		}
	}

	public class Sequence : Tween
	{
		float lastStart;

		public Sequence Append(Tween tween)
		{
			lastStart = duration;
			duration += tween.duration;
			return this;
		}

		public Sequence Join(Tween tween)
		{
			duration = Math.Max(duration, lastStart + tween.duration);
			return this;
		}

		public float Duration(bool includeLoops = true)
		{
			return duration;
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			float start = target.alpha;
			target.alpha = endValue;
			return new Tweener { duration = duration, undo = () => target.alpha = start };
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localScale;
			target.localScale = endValue;
			return new Tweener { duration = duration, undo = () => target.localScale = start };
		}
	}
}
