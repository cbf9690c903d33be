/*
 * Tweens this object's position to a target with DaikonForge, runs optional callbacks when the
 * tween starts and completes, and recycles the object at the end.
 */
using UnityEngine;
using DaikonForge.Tween;

public class TweenContainer : MonoBehaviour
{
	System.Action _onStart;
	System.Action _onEnd;

	void Move(Vector3 currentValue)
	{
		if (gameObject != null)
		{
			transform.position = currentValue;
		}
	}

	public void MoveTo(Vector3 end,
	                   float delay = 0,
	                   float duration = 1,
	                   TweenEasingCallback easing = null,
	                   System.Action onStart = null,
	                   System.Action onEnd = null
	                   )
	{
		// Kept in fields, so a second MoveTo before the first finishes replaces the callbacks that
		// both tweens call.
		_onStart = onStart;
		_onEnd = onEnd;

		Tween<Vector3>.Obtain()
			.SetStartValue(transform.position)
			.SetEndValue(end)
			.SetDelay(delay)
			.SetDuration(duration)
			.SetEasing(easing ?? TweenEasingFunctions.Linear)
			.SetAutoCleanup(true)
			.OnExecute(Move)
				.OnStarted(a=>{
					if (_onStart != null)
						_onStart(); 
				})
				.OnCompleted(a=>{
					if (_onEnd != null)
						_onEnd();
					// onEnd runs before the object is recycled.
					gameObject.Recycle();
				}
			)
			.Play();
	}
}
