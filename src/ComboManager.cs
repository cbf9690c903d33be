/*
 * Counts a combo that resets when too much time passes between hits. Each AddCombo raises the
 * count and restarts a decay window that shrinks as the combo grows. Update clears the combo when
 * the window runs out, and clear listeners receive the final count.
 */
using System;
using UnityEngine;

public class ComboManager : MonoBehaviour
{
	public static ComboManager Instance { get; private set; }

	public float baseDecay = 3f;
	public float decayRate;
	public int combo { get; private set; }

	private float _window;
	private float _decay;
	private event Action<int> onCombo;
	private event Action<int> onClear;

	public float decayRatio { get { return _window > 0f ? _decay / _window : 0f; } }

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
		if (combo > 0)
		{
			_decay -= Time.deltaTime;
			if (_decay <= 0f)
				ClearCombo();
		}
	}

	public void AddCombo()
	{
		combo++;
		// With baseDecay 3 and decayRate 0.5, hit 2 gets 3 / (1 + 1) = 1.5 s. decayRatio is the
		// share of that window still left.
		_window = baseDecay / (1f + decayRate * combo);
		_decay = _window;
		if (onCombo != null)
			onCombo(combo);
	}

	public void ClearCombo()
	{
		int last = combo;
		combo = 0;
		_decay = 0f;
		if (onClear != null)
			onClear(last);
	}

	public void AddListener(Action<int> comboListener, Action<int> clearListener = null)
	{
		onCombo += comboListener;
		if (clearListener != null)
			onClear += clearListener;
	}

	public void RemoveListener(Action<int> comboListener, Action<int> clearListener = null)
	{
		onCombo -= comboListener;
		if (clearListener != null)
			onClear -= clearListener;
	}
}
