/*
 * Singleton that starts auto-start modules, finds modules by name, and calls OnUpdate each frame
 * on tutorials that register. Registrations and removals are queued and applied at the start of
 * the next Update, so a tutorial can register or remove itself inside OnUpdate without changing
 * the list being iterated.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour, ITutorialController
{
	public static TutorialManager Instance { get; private set; }

	public List<TutorialModule> modules;

	List<ITutorial> activeTutorials;
	List<ITutorial> toBeAdded;
	List<ITutorial> toBeDeleted;

	private void Awake()
	{
		// A second instance logs an error but still sets up its own lists; Instance keeps pointing
		// at the first.
		if (Instance == null)
			Instance = this;
		else
			Debug.LogError("More than one instance of "+GetType());

		activeTutorials = new List<ITutorial>();
		toBeAdded = new List<ITutorial>();
		toBeDeleted = new List<ITutorial>();
	}

	void Start()
	{
		foreach (var module in modules)
		{
			if (module.autoStart && !module.isStarted)
			{
				module.OnStart(this);
			}
		}
	}

	void Update()
	{
		// Additions are applied before deletions, so a tutorial that registers and then removes
		// itself in the same frame is never updated.
		foreach (var tutorial in toBeAdded)
		{
			activeTutorials.Add(tutorial);
		}

		foreach (var tutorial in toBeDeleted)
		{
			activeTutorials.Remove(tutorial);
		}
		
		toBeAdded.Clear();
		toBeDeleted.Clear();

		foreach (var tutorial in activeTutorials)
		{
			tutorial.OnUpdate();
		}
	}

	public ITutorial GetTutorial(string moduleName)
	{
		foreach (var module in modules)
		{
			// Exact, case-sensitive match on the module name; the first match wins.
			if (module.name.Equals(moduleName))
			{
				return module;
			}
		}
		
		return null;
	}
	
	public void StartTutorial(ITutorial tutorial)
	{
		// The isStarted guard makes starting a running tutorial, or ending a stopped one, a no-op.
		if (tutorial != null && !tutorial.isStarted)
		{
			tutorial.OnStart(this);
		}
	}

	public void StartTutorial(string moduleName)
	{
		foreach (var module in modules)
		{
			if (module.name.Equals(moduleName))
			{
				StartTutorial(module);
				break;
			}
		}
	}

	public void EndTutorial(ITutorial tutorial)
	{
		if (tutorial != null && tutorial.isStarted)
		{
			tutorial.OnEnd();
		}
	}

	public void EndTutorial(string moduleName)
	{
		foreach (var module in modules)
		{
			if (module.name.Equals(moduleName))
			{
				EndTutorial(module);
				break;
			}
		}
	}

	public void RegisterUpdate(ITutorial tutorial)
	{
		// Only the active list is checked, not the pending queue.
		if (!activeTutorials.Contains(tutorial))
			toBeAdded.Add(tutorial);
	}
	
	public void RemoveUpdate(ITutorial tutorial)
	{
		toBeDeleted.Add(tutorial);
	}
}
