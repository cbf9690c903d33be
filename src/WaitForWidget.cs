/*
 * After one frame, searches UIController's hierarchy for a component of menuType until found or
 * maxWaiting runs out, then follows widgetNames as a nested path. The widget at the end gets an
 * ObjectNotifier whose destruction ends the step; a missing dialog or path ends it at once.
 */
using UnityEngine;
using System.Collections;

public class WaitForWidget : AbstractTutorial
{
	public string menuType;
	public string[] widgetNames;
	public float maxWaiting;
	float waitTime;

	Component GetComponentInChildren(Component obj, string type)
	{
		Component ret = null;
		ret = obj.GetComponent(type);
		if (ret == null)
		{
			var trans = obj.transform;
			for (int i = 0; ret == null && i < trans.childCount; i++)
			{
				ret = GetComponentInChildren(trans.GetChild(i), type);
			}
		}
		return ret;
	}

	IEnumerator SearchForWidget()
	{
		yield return null;

		waitTime = maxWaiting;
		Component dialog = null;
		// Zero or less waits without a limit; with maxWaiting 0.5 at 60 fps the search runs about
		// 30 times before giving up.
		while (dialog == null && (waitTime > 0 || maxWaiting <= 0))
		{
			dialog = GetComponentInChildren(UIController.Instance, menuType);
			yield return null;
			waitTime -= Time.deltaTime;
		}

		if (dialog == null)
		{
			OnEnd();
			yield break;
		}

		Transform widgetTrans = dialog.transform;
		// Example: names Panel then OkBtn find Panel under the dialog, then OkBtn under Panel; a
		// missing name leaves null and stops the walk.
		foreach (var widgetName in widgetNames)
		{
			if (widgetTrans == null)
				break;
			widgetTrans = widgetTrans.Find(widgetName);
		}

		if (widgetTrans != null)
		{
			var widget = widgetTrans.gameObject;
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
}
