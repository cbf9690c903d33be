/*
 * Tracks progress toward a goal, either as a running sum or, with onlyGreater, as the best value
 * seen. Update returns true when the mission is complete, or when saveProgress is set and progress
 * changed.
 */
using UnityEngine;

public class Mission
{
	public bool onlyGreater { get; protected set; }

	public bool saveProgress { get; protected set; }

	public float goal { get; protected set; }

	public float progress { get; protected set; }

	public bool isCompleted
	{
		get
		{
			return progress >= goal;
		}
	}

	public MissionData missionData { get; protected set; }

	public Mission(MissionData data)
	{
		onlyGreater = data.onlyGreater;
		saveProgress = data.saveProgress;
		goal = data.goal;
		missionData = data;
	}

	public Mission(MissionData data, float savedProgress)
		: this(data)
	{
		progress = savedProgress;
	}

	public void Reset()
	{
		progress = 0f;
	}

	public bool Update(float value)
	{
		float previousProgress = progress;
		if (onlyGreater)
		{
			progress = Mathf.Max(value, progress);
		}
		else
		{
			progress += value;
		}
		// A completed mission returns true on every later update.
		return isCompleted || (saveProgress && previousProgress != progress);
	}

	public string GetCompletionString()
	{
		// A goal of 10 with progress 7.5 gives 2 remaining.
		int remaining = (int)(goal - progress);
		if (remaining <= 0)
		{
			return Localization.Get("mission.label.complete");
		}
		return "[00FF00]" + remaining.ToString("0") + "[-] " + Localization.Get("mission.label.togo");
	}
}
