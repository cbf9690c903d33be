using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks one of the unlocked stages and plays it. onPlay runs only when the stage has started,
/// so a refusal for want of stamina leaves the dialog open.
/// </summary>
public class LevelSelectDialog : BaseMenu
{
	public UILabel stageName;
	public UILabel stageCost;

	public Action onPlay;

	private List<Stage> stages;
	private int index;

	public Stage stage { get { return stages[index]; } }

	public override void Enter(Action callback = null, params object[] o)
	{
		// o[0], when given, is the Stage to show first; otherwise the latest stage.
		Stage first = (o != null && o.Length > 0) ? o[0] as Stage : null;
		if (first == null)
			first = StageManager.latestStage;

		stages = StageManager.GetAllWorld().Values.SelectMany(w => w.GetStages().Values)
			.Where(s => s.IsUnlocked() || s.id == first.id).OrderBy(s => s.id).ToList();
		index = Mathf.Max(0, stages.FindIndex(s => s.id == first.id));
		onPlay = null;
		UpdateLabels();

		Enter(callback);
	}

	public void NextStage()
	{
		index = (index + 1) % stages.Count;
		UpdateLabels();
	}

	public void PreviousStage()
	{
		index = (index + stages.Count - 1) % stages.Count;
		UpdateLabels();
	}

	// A stage's node on the map shows that stage, when the dialog lists it (a locked stage's node does nothing).
	public void SelectStage(int id)
	{
		int i = stages.FindIndex(s => s.id == id);
		if (i >= 0)
		{
			index = i;
			UpdateLabels();
		}
	}

	public void Play()
	{
		if (stage.Play())
		{
			if (onPlay != null)
				onPlay();

			Close();
		}
	}

	private void UpdateLabels()
	{
		stageName.text = stage.name;
		stageCost.text = stage.cost.ToString();
	}
}
