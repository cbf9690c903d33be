/*
 * Waits until UIController has a blocker or maxWaiting runs out, then finds a scene object by name
 * and ends the step when that object is destroyed. If none is found, the step ends at once.
 */
using UnityEngine;
using System.Collections;

public class WaitForWidgetByName : AbstractTutorial
{
	public GameObject auxiliaryBlocker;
	public string widgetName;
	public float maxWaiting;
	float waitTime;

	/// <summary>
	/// Recycled and cleared in OnEnd if set.
	/// </summary>
	protected GameObject _auxBlocker;

	IEnumerator SearchForWidget()
	{
		yield return null;
		
		waitTime = maxWaiting;

		while (UIController.Instance.blocker == null && (waitTime > 0 || maxWaiting <= 0))
		{
			yield return null;
			waitTime -= Time.deltaTime;
		}

		// The lookup runs even when the wait timed out with no blocker; GameObject.Find returns
		// only active objects.
		GameObject widget = GameObject.Find(widgetName);

		if (widget != null)
		{
			var notifier = widget.AddComponent<ObjectNotifier>();
			notifier.onDestroyDelegate = OnEnd;
		}
		else
		{
			OnEnd();
		}
	}
	
	public override void OnStart()
	{
		Coroutiner.StartCoroutineDelegate(SearchForWidget());
	}
	
	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
		if (_auxBlocker != null)
		{
			_auxBlocker.Recycle();
			_auxBlocker = null;
		}

		base.OnEnd();
	}
}
