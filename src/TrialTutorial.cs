/*
 * While the named menu is current, finds a dialog of menuType under UIController and attaches
 * ObjectNotifier components to the listed widgets. With canUse the notifiers are only kept and
 * stripped when the menu changes away or the step ends; otherwise destroying a watched widget ends
 * the step. OnStart subscribes to menu changes and checks the current state at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrialTutorial : AbstractTutorial
{
	public string menuName;
	public string menuType;
	public string[] widgetNames;
	public float maxWaiting;
	public bool canUse;
	float waitTime;

	List<ObjectNotifier> notifiers = new List<ObjectNotifier>();

	/// <summary>
	/// Depth-first: checks obj itself, then each child in order, stopping at the first match; null
	/// if no component with that type name exists anywhere below.
	/// </summary>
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
		Component dialog = GetComponentInChildren(UIController.Instance, menuType);
		if (dialog == null)
		{
			// With no such dialog nothing is watched; the step stays subscribed and tries again on
			// the next menu change.
			yield break;
		}

		yield return new WaitForEndOfFrame();
		// One budget serves all widget names, so maxWaiting bounds the whole search rather than
		// each widget; zero or less waits without a limit.
		waitTime = maxWaiting;

		foreach (var widgetName in widgetNames)
		{
			Transform widgetTrans = null;
			// widgetTrans starts as null, so this loop searches the dialog for the named widget
			// until it is found or the waiting time runs out.
			while (widgetTrans == null && (waitTime > 0 || maxWaiting <= 0))
			{
				widgetTrans = dialog.transform.Find(widgetName);
				yield return new WaitForEndOfFrame();
				if (maxWaiting > 0)
				{
					waitTime -= Time.deltaTime;
				}
			}

			if (widgetTrans != null)
			{
				var widget = widgetTrans.gameObject;
				var notifier = widget.AddComponent<ObjectNotifier>();
				if (canUse)
				{
					notifiers.Add(notifier);
				}
				else
				{
					notifier.onDestroyDelegate = OnEnd;
				}
			}
		}
	}

	void RegisterNotifier()
	{
		Coroutiner.StartCoroutineDelegate(SearchForWidget());
	}

	void RemoveNotifier()
	{
		foreach (var notifier in notifiers)
		{
			Destroy(notifier);
		}
		notifiers.Clear();
	}

	/// <summary>
	/// A null state or any other menu strips kept notifiers; each change to the matching menu
	/// starts a fresh search.
	/// </summary>
	void CheckMenuState(MenuState menuState)
	{
		if (menuState != null && menuState.menuName.Equals(menuName))
		{
			RegisterNotifier();
		}
		else
		{
			RemoveNotifier();
		}
	}

	public override void OnStart()
	{
		UIController.Instance.onMenuChange += CheckMenuState;
		CheckMenuState(UIController.Instance.currentState);
	}
	
	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
		UIController.Instance.onMenuChange -= CheckMenuState;
		RemoveNotifier();

		base.OnEnd();
	}
}
