// Stands in for DaikonForge Tween's TweenShake and TweenShakeVector: a wobble around a start value that fades out (or grows).
using System;
using UnityEngine;

namespace DaikonForge.Tween
{
	public abstract class TweenShakeBase<TSelf> : TweenBase<TSelf> where TSelf : TweenShakeBase<TSelf>
	{
		protected Vector3 start, magnitude;
		protected float speed = 10f;
		bool increasing;
		Action<Vector3> execute;

		public TSelf SetStartValue(Vector3 value) { start = value; return (TSelf)this; }

		public TSelf SetIncreasing(bool grow) { increasing = grow; return (TSelf)this; }

		public TSelf OnExecute(Action<Vector3> callback) { execute = callback; return (TSelf)this; }

		public TSelf OnComplete(TweenCallback callback) { return OnCompleted(callback); }

		protected override void Evaluate(float t)
		{
			float amount = increasing ? t : 1f - t;
			float phase = (elapsed - delay) * speed;
			var offset = new Vector3(magnitude.x * Mathf.Sin(phase), magnitude.y * Mathf.Sin(phase * 1.3f + 1f), magnitude.z * Mathf.Sin(phase * 0.7f + 2f));
			if (execute != null)
				execute(start + offset * amount);
		}

		protected override void Reset()
		{
			start = magnitude = Vector3.zero;
			speed = 10f;
			increasing = false;
			execute = null;
			base.Reset();
		}
	}

	public class TweenShake : TweenShakeBase<TweenShake>
	{
		public static TweenShake Obtain()
		{
			return Take(() => new TweenShake());
		}

		public TweenShake SetShakeMagnitude(float amount) { magnitude = new Vector3(amount, amount, amount); return this; }

		public TweenShake SetShakeSpeed(float shakeSpeed) { speed = shakeSpeed; return this; }
	}

	public class TweenShakeVector : TweenShakeBase<TweenShakeVector>
	{
		public static TweenShakeVector Obtain()
		{
			return Take(() => new TweenShakeVector());
		}

		public TweenShakeVector SetShakeMagnitude(Vector2 amount) { magnitude = new Vector3(amount.x, amount.y, 0f); return this; }
	}
}
