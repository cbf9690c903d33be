/*
 * Recycles its GameObject once after seconds pass: in real time it polls Time.unscaledTime every
 * frame, otherwise it schedules DestroySelf once through CoroutineHelper.DoAfter. With after at
 * zero or less nothing is scheduled.
 */
using UnityEngine;

[AddComponentMenu("Common/Self Destruct")]
public class SelfDestruct : MonoBehaviour
{
	public float after = 0.0f;
	public bool realTime = false;

	float startTime = 0.0f;

	void Start ()
	{
		if (after > 0.0f)
		{
			if (realTime)
			{
				startTime = Time.unscaledTime;
			}
			else
			{
				CoroutineHelper.DoAfter(this, after, DestroySelf);
			}
		}
	}

	void Update ()
	{
		if (realTime && after > 0.0f && (Time.unscaledTime - startTime) >= after)
		{
			DestroySelf();
		}
	}

	public void DestroySelf()
	{
		gameObject.Recycle();
	}

	public void DestroyParent()
	{
		if (transform.parent)
		{
			transform.parent.gameObject.Recycle();
		}
		else
		{
			DestroySelf();
		}
	}
}
