// Stands in for DaikonForge Tween's Tween<T>, the static Tween helpers and the transform extensions.
using System;
using UnityEngine;

namespace DaikonForge.Tween
{
	/// <summary>
	/// Interpolates a value from a start to an end under an easing curve as from + (to -
	/// from)·eased t. The start is read from a bound getter unless one was set, and each step is
	/// written through a bound setter and an optional callback. The static helpers bind transform
	/// and sprite-renderer properties.
	/// </summary>
	public class Tween<T> : TweenBase<Tween<T>>
	{
		// a + b * t for the value types the game tweens
		static readonly Func<T, T, float, T> mad = (Func<T, T, float, T>)(
			typeof(T) == typeof(float) ? (Delegate)(Func<float, float, float, float>)((a, b, t) => a + b * t) :
			typeof(T) == typeof(Vector3) ? (Func<Vector3, Vector3, float, Vector3>)((a, b, t) => a + b * t) :
			(Func<Color, Color, float, Color>)((a, b, t) => a + b * t));

		T start, end, from, to;
		bool startSet, endRelative;
		TweenEasingCallback easing = TweenEasingFunctions.Linear;
		Action<T> execute;
		internal Func<T> current;
		internal Action<T> assign;

		public static Tween<T> Obtain()
		{
			return Take(() => new Tween<T>());
		}

		public Tween<T> SetStartValue(T value) { start = value; startSet = true; return this; }

		public Tween<T> SetEndValue(T value) { end = value; return this; }

		public Tween<T> SetEndRelative(bool relative) { endRelative = relative; return this; }

		public Tween<T> SetEasing(TweenEasingCallback function) { easing = function; return this; }

		public Tween<T> OnExecute(Action<T> callback) { execute = callback; return this; }

		protected override void Begin()
		{
			from = startSet || current == null ? start : current();
			to = endRelative ? mad(from, end, 1f) : end;
		}

		protected override void Evaluate(float t)
		{
			T value = mad(from, mad(to, from, -1f), easing(t));
			if (assign != null)
				assign(value);
			if (execute != null)
				execute(value);
		}

		protected override void Reset()
		{
			start = end = default(T);
			startSet = endRelative = false;
			easing = TweenEasingFunctions.Linear;
			execute = null;
			current = null;
			assign = null;
			base.Reset();
		}
	}

	public static class Tween
	{
		internal static Tween<T> Bind<T>(Func<T> current, Action<T> assign)
		{
			var tween = Tween<T>.Obtain();
			tween.current = current;
			tween.assign = assign;
			return tween;
		}

		public static Tween<Vector3> MoveTo(Transform transform, Vector3 endPosition, bool useLocalPosition = false)
		{
			if (useLocalPosition)
				return Bind(() => transform.localPosition, v => transform.localPosition = v).SetEndValue(endPosition);
			return Bind(() => transform.position, v => transform.position = v).SetEndValue(endPosition);
		}

		public static Tween<Vector3> RotateTo(Transform transform, Vector3 endRotation)
		{
			return Bind(() => transform.eulerAngles, v => transform.eulerAngles = v).SetEndValue(endRotation);
		}

		public static Tween<Vector3> Scale(Transform transform)
		{
			return Bind(() => transform.localScale, v => transform.localScale = v);
		}

		public static Tween<Color> Color(SpriteRenderer renderer)
		{
			return Bind(() => renderer.color, v => renderer.color = v);
		}

		public static Tween<float> Alpha(SpriteRenderer renderer)
		{
			return Bind(() => renderer.color.a, v => { var c = renderer.color; c.a = v; renderer.color = c; });
		}
	}

	public static class TweenTransformExtensions
	{
		public static Tween<Vector3> TweenScale(this Transform transform)
		{
			return Tween.Scale(transform);
		}
	}
}

namespace DaikonForge.Tween.Animation
{
	public static class TweenMoveExtensions
	{
		public static Tween<Vector3> MoveTo(this Transform transform, Vector3 endPosition)
		{
			return Tween.MoveTo(transform, endPosition);
		}
	}
}

public static class TweenPositionExtension
{
	public static DaikonForge.Tween.Tween<Vector3> TweenPosition(this Transform transform)
	{
		return DaikonForge.Tween.Tween.Bind(() => transform.localPosition, v => transform.localPosition = v);
	}
}
