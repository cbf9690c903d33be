using System;
using System.Collections.Generic;
using UnityEngine;
using FullInspector;

/// <summary>
/// A tutorial made of steps run one after another; its completion is saved under saveKey.
/// </summary>
public class TutorialModule : BaseBehavior, ITutorial
{
	public string saveKey;
	public bool startAutomatically;
	public List<ITutorial> steps = new List<ITutorial>();

	// Who waits for the module's end, kept by its save key: the menus and the backend hold the
	// tutorial manager prefab's modules while the game runs the copy it spawns, so both have the
	// same listeners.
	static readonly Dictionary<string, Action> endListeners = new Dictionary<string, Action>();

	public Action onEnd
	{
		get { Action listeners; endListeners.TryGetValue(ListenerKey, out listeners); return listeners; }
		set { endListeners[ListenerKey] = value; }
	}

	string ListenerKey { get { return string.IsNullOrEmpty(saveKey) ? name : saveKey; } }

	// The running module by the same key: the menus hold the prefab's module while the copy runs,
	// so both are started and end together.
	static readonly Dictionary<string, TutorialModule> running = new Dictionary<string, TutorialModule>();

	private ITutorialController controller;
	private int current = -1;

	[NotSerialized]
	public bool isStarted { get { return Running != null; } }

	TutorialModule Running { get { TutorialModule module; running.TryGetValue(ListenerKey, out module); return module; } }

	public bool autoStart { get { return startAutomatically; } set { startAutomatically = value; } }

	[NotSerialized]
	public bool IsDone
	{
		get { return !string.IsNullOrEmpty(saveKey) && SecurePrefs.GetInt(saveKey, 0) != 0; }
	}

	public void OnStart(ITutorialController controller)
	{
		if (IsDone)
			return;

		this.controller = controller;
		running[ListenerKey] = this;
		current = -1;
		controller.RegisterUpdate(this);
		NextStep();
	}

	private void NextStep()
	{
		while (isStarted && ++current < steps.Count)
		{
			controller.StartTutorial(steps[current]);
			if (steps[current].isStarted)
				return;
		}
		if (isStarted)
			OnEnd();
	}

	public void OnUpdate()
	{
		if (current < steps.Count && !steps[current].isStarted)
			NextStep();
	}

	public void OnEnd()
	{
		if (Running != null && Running != this)
		{
			Running.OnEnd();
			return;
		}
		if (current >= 0 && current < steps.Count && steps[current].isStarted)
			steps[current].OnEnd();
		CloseModule();
		if (onEnd != null)
			onEnd();
	}

	/// <summary>
	/// Stops the module and saves it as done without ending its running step.
	/// </summary>
	public void CloseModule()
	{
		if (Running != null && Running != this)
		{
			Running.CloseModule();
			return;
		}
		if (isStarted)
			controller.RemoveUpdate(this);
		running.Remove(ListenerKey);
		if (!string.IsNullOrEmpty(saveKey))
			SecurePrefs.SetInt(saveKey, 1);
	}

	public void ResetModule()
	{
		if (!string.IsNullOrEmpty(saveKey))
			SecurePrefs.SetInt(saveKey, 0);
		foreach (var step in steps)
		{
			var t = step as AbstractTutorial;
			if (t != null && !string.IsNullOrEmpty(t.saveKey))
				SecurePrefs.SetInt(t.saveKey, 0);
		}
	}
}
