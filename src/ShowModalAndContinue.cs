/*
 * Pauses the game by setting the time scale to zero, shows a modal through UIController, and ends
 * the step on whichever enabled condition fires first: the modal being destroyed, a press, long
 * press, short release, release, click, double click, a summed drag past dragThreshold, or a
 * real-time timeout. Input conditions hang their delegates on one ObjectNotifier added to the
 * object tagged MainInput. OnEnd recycles the modal, destroys that notifier, drops the update
 * registration and restores the time scale to 1.
 */
using UnityEngine;

public class ShowModalAndContinue : AbstractTutorial
{
	public GameObject modal;
	public bool onModalDestroyed;
	public bool onPress;

	public float longPressDuration;
	public bool onRelease;
	public float shortReleaseThreshold;
	public bool onClick;
	public bool onDblClick;
	/// <summary>
	/// Each nonzero axis must be passed in the direction of its sign by the summed drag; a zero
	/// axis is ignored, and with both axes zero no drag handler is hooked at all.
	/// </summary>
	public Vector2 dragThreshold;
	private Vector2 dragSum;

	public float maxShowTime;

	private ObjectNotifier _globalNotifier;

	/// <summary>
	/// Created on first use, so the MainInput object only gets a notifier when at least one input
	/// condition is enabled.
	/// </summary>
	private ObjectNotifier globalNotifier
	{
		get
		{
			if (_globalNotifier == null)
			{
				_globalNotifier = GameObject.FindGameObjectWithTag("MainInput").AddComponent<ObjectNotifier>();
			}

			return _globalNotifier;
		}
	}

	private GameObject _modal;
	bool stoppedBySelf;
	private float _startTime;

	void ShowModal()
	{
		_modal = UIController.Instance.Show(modal);
		if (onModalDestroyed)
		{
			var n = _modal.AddComponent<ObjectNotifier>();
			n.onDestroyDelegate = OnEnd;
		}

		if (onPress)
		{
			globalNotifier.onPressDelegate = OnEnd;
		}

		if (longPressDuration > 0)
		{
			globalNotifier.longPressDuration = longPressDuration;
			globalNotifier.onLongPressDelegate = OnEnd;
		}

		if (shortReleaseThreshold > 0)
		{
			globalNotifier.shortReleaseThreshold = shortReleaseThreshold;
			globalNotifier.onShortReleaseDelegate = OnEnd;
		}

		if (onRelease)
		{
			globalNotifier.onReleaseDelegate = OnEnd;
		}

		if (onClick)
		{
			globalNotifier.onClickDelegate = OnEnd;
		}

		if (onDblClick)
		{
			globalNotifier.onDoubleClickDelegate = OnEnd;
		}

		if (dragThreshold.x != 0 || dragThreshold.y != 0)
		{
			globalNotifier.onDragDelegate = CheckDrag;
		}
	}

	void CheckDrag(Vector2 delta)
	{
		dragSum += delta;
		// Example: threshold (50, 0) ends the step once dragSum.x goes above 50, whatever y is;
		// threshold (-30, 20) needs x below -30 and y above 20 at the same time.
		if (dragThreshold.x > 0 && dragSum.x > dragThreshold.x ||
			dragThreshold.x < 0 && dragSum.x < dragThreshold.x ||
		    dragThreshold.x == 0)
		{
			if (dragThreshold.y > 0 && dragSum.y > dragThreshold.y ||
				dragThreshold.y < 0 && dragSum.y < dragThreshold.y ||
			   dragThreshold.y == 0)
			{
				OnEnd();
			}
		}
	}

	public override void OnStart()
	{
		stoppedBySelf = true;
		Time.timeScale = 0;
		ShowModal();
		if (maxShowTime > 0)
		{
			// Real time is used because the time scale is zero here, and realtimeSinceStartup
			// keeps advancing regardless of it.
			_startTime = Time.realtimeSinceStartup;
			controller.RegisterUpdate(this);
		}
	}

	public override void OnUpdate()
	{
		if (Time.realtimeSinceStartup - _startTime >= maxShowTime)
		{
			OnEnd();
		}
	}

	public override void OnEnd()
	{
		if(_modal != null)
			_modal.Recycle();

		if (_globalNotifier != null)
			Destroy(_globalNotifier);

		controller.RemoveUpdate(this);
		if (stoppedBySelf)
		{
			Time.timeScale = 1;
		}

		base.OnEnd();
	}
}
