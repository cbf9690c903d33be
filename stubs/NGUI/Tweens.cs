// Stands in for NGUI's UITweener (AnimationOrTween.Direction, unscaled time by default, enabled = false and onFinished at the end) and its TweenScale.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor, sign = 1f, wait;
	bool started;

	public AnimationOrTween.Direction direction { get { return sign < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!started) { started = true; wait = delay; }
		if (wait > 0f) { wait -= dt; return; }
		factor += duration > 0f ? sign * dt / duration : sign;
		if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			OnUpdate(factor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		OnUpdate(factor);
	}

	public void Play(bool forward)
	{
		sign = forward ? 1f : -1f;
		started = false;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	// Back to the start of the current direction, sampled at once.
	public void ResetToBeginning()
	{
		started = false;
		factor = sign < 0f ? 1f : 0f;
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float f);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
