/*
 * Alternates day and night once the game is running. On each switch it plays that state's sound
 * and calls the night or day listeners with transitionTime. Until the first running frame, State
 * reports startingState.
 */
using System;
using UnityEngine;

public class DayTimeController : MonoBehaviour
{
	public enum DayState { Day, Night }

	public static DayTimeController Instance { get; private set; }

	public float dayDuration;
	public float nightDuration;
	public float transitionTime;
	public AudioClip daySound;
	public AudioClip nightSound;
	public DayState startingState;

	private float _timer;
	private bool _started;
	private event Action<float> onNight;
	private event Action<float> onDay;

	private DayState _state;

	public DayState State { get { return _started ? _state : startingState; } }

	private void Awake()
	{
		if (Instance == null)
			Instance = this;
		else
			Debug.LogError("More than one instance of " + GetType());
	}

	public static void ForceDestroy()
	{
		Instance = null;
	}

	private void Update()
	{
		if (!_started)
		{
			// The cycle starts with the game, from the starting state the stage set after adding this component.
			if (GameController.Instance == null || GameController.Instance.state != GameController.GameState.Run)
				return;
			_started = true;
			_state = startingState;
			_timer = 0f;
		}
		_timer += Time.deltaTime;
		// Each phase lasts its own duration; with dayDuration 60, the first switch to night comes
		// 60 s after start. If either duration is 0 or less, no switch ever happens.
		if (_timer < (State == DayState.Day ? dayDuration : nightDuration) || dayDuration <= 0f || nightDuration <= 0f)
			return;
		_timer = 0f;
		// State is read after _started is set, so it reports _state, and this line flips that
		// value.
		_state = State == DayState.Day ? DayState.Night : DayState.Day;
		AudioClip sound = State == DayState.Day ? daySound : nightSound;
		if (sound)
			sound.PlayOneShot(false);
		Action<float> listeners = State == DayState.Day ? onDay : onNight;
		if (listeners != null)
			listeners(transitionTime);
	}

	public void AddListener(Action<float> nightListener, Action<float> dayListener)
	{
		onNight += nightListener;
		onDay += dayListener;
	}

	public void RemoveListener(Action<float> nightListener, Action<float> dayListener)
	{
		onNight -= nightListener;
		onDay -= dayListener;
	}
}
