/*
 * Fills one quest card from an EventQuest: it loads the quest image, starts a countdown to the
 * quest's end, builds icons for the target and the final reward, and places a marker with its goal
 * number along a progress slider for each goal. The last entry of goals is the full value, so
 * progress and marker positions are fractions of it. SetData stores the quest that AnimateProgress
 * later reads, so it must run first.
 */
using DaikonForge.Tween;
using System;
using UnityEngine;

public class QuestCard:MonoBehaviour
{
	public UITexture image;
	public GameObject loading;
	public CountDownLabel cdLabel;
	public Transform goalAnchor;
	public Transform rewardAnchor;
	public GameObject goalTemplate;
	public GameObject goal2dTemplate;
	public UISlider progress;
	public UISprite[] rewards;
	public UILabel[] rewardLabels;
	public Transform[] rewardBgs;
	public GameObject[] rewardChecks;
	public UILabel progressLabel;
	public GameObject template;
	public GameObject sprite2dTemplate;
	public GameObject rewardEffect;

	EventQuest quest;

	void OnImageLoaded(Texture2D tex)
	{
		// Unity makes a destroyed component compare equal to null, so a load that finishes after
		// the card is gone is ignored.
		if (this != null)
		{
			NGUITools.SetActive(loading, false);
			image.mainTexture = tex;
		}
	}

	void LoadImage()
	{
		ImageLoader.Load(quest.imageUrl, OnImageLoaded);
	}

	GameObject CreateIcon(int index)
	{
		// rewards, amounts and rewardBgs are parallel arrays read at the same index.
		var virtualItem = Store.Get(quest.rewards[index]);
		var anchor = rewardBgs[index];
		var icon = UIUtil.GenerateIcon(virtualItem, anchor, template, sprite2dTemplate);
		var label = icon.GetComponentInChildren<UILabel>();
		label.text = ((int)quest.amounts[index]).ToString("#,0");
		return icon;
	}

	public void SetData(EventQuest data)
	{
		quest = data;

		if (image != null)
		{
			LoadImage();
		}

		var backend = ApplicationController.Instance.GetBackendService();
		var now = DateTimeUtil.ToUnix(backend.ServerTime);
		if (cdLabel != null)
		{
			// Seconds left come from the gap between the two Unix values; for example, validityEnd
			// 1000 and now 400 give 600.
			cdLabel.duration = (float)(data.validityEnd - now);
		}

		if (goalAnchor != null && goalTemplate != null && goal2dTemplate != null)
		{
			var icon = UIUtil.GenerateIcon(Store.Get(data.targetId), goalAnchor, goalTemplate, goal2dTemplate);
			var count = icon.GetComponentInChildren<UILabel>();
			NGUITools.SetActive(count.gameObject, false);
		}

		if (rewardAnchor != null && goalTemplate != null && goal2dTemplate != null)
		{
			// The last reward and the last amount stand for the card's main prize.
			var icon = UIUtil.GenerateIcon(Store.Get(data.rewards[data.rewards.Length - 1]), rewardAnchor, goalTemplate, goal2dTemplate);
			var count = icon.GetComponentInChildren<UILabel>();
			count.text = ((int)quest.amounts[data.amounts.Length - 1]).ToString("#,0");
		}

		var progressValue = backend.GetEventProgress(quest.id);
		// Progress 30 with goals {10,20,50} gives 30/50 = 0.6.
		var pv = (float)progressValue / (int)quest.goals[quest.goals.Length - 1];
		progress.value = pv;

		var minGoal = quest.goals[0];
		var minReward = quest.rewards[0];

		for (int i = 0; i < quest.goals.Length; i++)
		{
			var icon = rewards[i];
			// Setting both anchors to the same fraction pins the marker at that point of the
			// slider; goals {10,20,50} give 0.2, 0.4 and 1.0.
			icon.leftAnchor.relative = icon.rightAnchor.relative = (int)quest.goals[i] / (float)(int)quest.goals[quest.goals.Length - 1];
			var label = rewardLabels[i];
			label.text = ((int)quest.goals[i]).ToString("#,0");

			if (progressValue >= (int)quest.goals[i])
			{
				NGUITools.SetActive(rewardChecks[i], true);
			}

			// This picks the next unreached goal. With goals {10,20,50} and progress 30, only i=2
			// matches, so the label asks for 20 more toward reward 2. Progress 5 matches nothing
			// and keeps goal 0, asking for 5 more.
			if (progressValue >= minGoal && progressValue < (int)quest.goals[i])
			{
				minGoal = quest.goals[i];
				minReward = quest.rewards[i];
			}

			CreateIcon(i);
		}

		if (pv < 1)
		{
			progressLabel.text = Localization.Get("quest.label.progress.Collect")
				.Replace("<value1>", ((int)(minGoal - progressValue)).ToString("#,0"))
				.Replace("<value2>", Store.Get(minReward).Name);
		}
		else
		{
			progressLabel.text = Localization.Get("quest.label.Complete");
		}
	}

	public void AnimateProgress(float oldValue, float newValue, float duration)
	{
		// oldValue and newValue are raw progress, not fractions.
		Tween<float>.Obtain()
			.SetStartValue(oldValue)
			.SetEndValue(newValue)
			.SetDuration(duration)
			.SetAutoCleanup(true)
			.OnExecute((float currentValue) => {
				currentValue /= (int)quest.goals[quest.goals.Length - 1];
				for (int i = 0; i < quest.goals.Length; i++)
				{
					var value = (int)quest.goals[i] / (float)(int)quest.goals[quest.goals.Length - 1];
					// A goal counts as crossed only when it lies between the slider's previous
					// value and this frame's value. The slider is updated after the loop, so each
					// crossing checks its box and spawns the effect once.
					if (progress.value < value && currentValue >= value)
					{
						NGUITools.SetActive(rewardChecks[i], true);
						var effect = rewardEffect.Spawn(rewardBgs[i].position);
						effect.transform.parent = rewardBgs[i];
						effect.transform.localScale = rewardEffect.transform.localScale;
					}
				}

				progress.value = currentValue;
			}).OnStarted((a) => {
				for (int i = 0; i < quest.goals.Length; i++)
				{
					// OnStarted compares raw oldValue with raw goals. It resets every check to the
					// starting state and undoes the checks SetData set from the current progress.
					var value = (int)quest.goals[i];
					if (oldValue >= value)
					{
						NGUITools.SetActive(rewardChecks[i], true);
					}
					else
					{
						NGUITools.SetActive(rewardChecks[i], false);
					}
				}
			})
			.Play();
	}
}
