// Stands in for DaikonForge Tween's easing functions, EasingType and the float interpolator.
using System;

namespace DaikonForge.Tween
{
	public enum EasingType { Linear, EaseInQuad, EaseOutQuad, EaseOutCubic, EaseOutQuart, EaseInCirc, EaseOutBack }

	public delegate float TweenEasingCallback(float time);

	public static class TweenEasingFunctions
	{
		public static readonly TweenEasingCallback Linear = t => t;
		public static readonly TweenEasingCallback EaseInQuad = t => t * t;
		public static readonly TweenEasingCallback EaseOutQuad = t => t * (2f - t);
		public static readonly TweenEasingCallback EaseOutCubic = t => (t - 1f) * (t - 1f) * (t - 1f) + 1f;
		public static readonly TweenEasingCallback EaseOutQuart = t => 1f - (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f);
		public static readonly TweenEasingCallback EaseInCirc = t => 1f - (float)Math.Sqrt(1f - t * t);
		public static readonly TweenEasingCallback EaseOutBack = t => (t - 1f) * (t - 1f) * (2.70158f * (t - 1f) + 1.70158f) + 1f;

		public static TweenEasingCallback GetFunction(EasingType type)
		{
			switch (type)
			{
			case EasingType.EaseInQuad: return EaseInQuad;
			case EasingType.EaseOutQuad: return EaseOutQuad;
			case EasingType.EaseOutCubic: return EaseOutCubic;
			case EasingType.EaseOutQuart: return EaseOutQuart;
			case EasingType.EaseInCirc: return EaseInCirc;
			case EasingType.EaseOutBack: return EaseOutBack;
			default: return Linear;
			}
		}
	}
}

namespace DaikonForge.Tween.Interpolation
{
	public class FloatInterpolator
	{
		public float Interpolate(float startValue, float endValue, float time)
		{
			return startValue + (endValue - startValue) * time;
		}
	}
}
