/*
 * Shows a character's missions in a fixed set of bars, with the character's level, experience,
 * coins and gems. Enter subscribes to the coin and gem events that OnDestroy removes, and it fills
 * the bars. UpdateAllMission then walks the shared index field over the bars. It slides each bar
 * out, swaps its content and slides it back, then counts up bonus experience and calls the
 * caller's callback. ChangeMission, EmptyBar and SkipSuccess all act on whichever bar index points
 * to.
 */
using DaikonForge.Tween;
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestDialog:BaseMenu
{
	public UI2DSprite characterIcon;
	public UILabel characterLevel;
	public UILabel characterName;
	public UISlider expSlider;
	public UILabel expNumber;
	public UILabel coinLabel;
	public UILabel gemLabel;

	public int missionCount = 3;
	public UIGrid grid;
	public GameObject template;

	Mission[] missionList;
	int charID = -1;

	List<GameObject> missionBars;
	PlayerCharacter activeChar;
	Action closeCallback;
	int index;
	Action callback;
	Action repeat;

	public bool hideSkip;

	void SetMissionCard(GameObject missionBar, Mission m)
	{
		var mc = missionBar.GetComponent<QuestCard>();
		NGUITools.SetActive(missionBar, true);
		missionBar.transform.Find("Desc").GetComponent<UILabel>().text = m.missionData.description;
		mc.progress.value = m.progress / m.goal;
		mc.progressLabel.text = m.GetCompletionString();
		// The skip button appears only when skipping is allowed and the mission is not yet
		// complete.
		NGUITools.SetActive(missionBar.transform.Find("BtnSkip").gameObject, !hideSkip && !m.isCompleted);
	}
	
	void OnDestroy()
	{
		Fentaza.Framework.FentazaSDK.Instance.iapService.onCoinChanged -= OnCoinChanged;
		Fentaza.Framework.FentazaSDK.Instance.iapService.onGemChanged -= OnGemChanged;
	}

	/// <summary>
	/// The arguments are ignored; the labels read the Store totals, so Enter can call this with
	/// zeros to fill them.
	/// </summary>
	void OnCoinChanged(int balance, int diff)
	{
		if (coinLabel)
		{
			coinLabel.text = Store.coin.ToString("#,0");
		}
	}

	void OnGemChanged(int balance, int diff)
	{
		if (gemLabel)
		{
			gemLabel.text = Store.gem.ToString("#,0");
		}
	}

	public override void AddListener(Action callback)
	{
		// The callback is used once: Close runs it and then clears it.
		closeCallback = callback;
	}

	public override void Enter(Action callback = null, params object[] o)
	{
		Fentaza.Framework.FentazaSDK.Instance.iapService.onCoinChanged += OnCoinChanged;
		Fentaza.Framework.FentazaSDK.Instance.iapService.onGemChanged += OnGemChanged;
		// o[0] is the character's id; its missions fill the bars, and a bar without one is emptied.
		activeChar = CharacterManager.GetCharacter(charID = (int)o[0]);
		missionList = MissionManager.Instance.GetMissions(charID);
		// Bars are spawned only on the first Enter and reused later, so a later change to
		// missionCount has no effect.
		if (missionBars == null)
		{
			missionBars = new List<GameObject>();
			for (int i = 0; i < missionCount; i++)
			{
				missionBars.Add(template.Spawn());
				missionBars[i].transform.parent = grid.transform;
			}
			grid.Reposition();
		}
		// The loop counts with the index field because ChangeMission reads it. Bars past the end
		// of missionList are hidden.
		for (index = 0; index < missionBars.Count; index++) ChangeMission(null);
		characterIcon.sprite2D = activeChar.icon;
		// The stored level is shown one higher, so level 0 reads as 1.
		characterLevel.text = (CharacterManager.GetLevel(activeChar) + 1).ToString();
		characterName.text = activeChar.name;
		expSlider.value = (float)CharacterManager.GetExp(activeChar) / CharacterManager.GetReqExp(activeChar);
		expNumber.text = CharacterManager.GetExp(activeChar).ToString("#,0") + "/" + CharacterManager.GetReqExp(activeChar).ToString("#,0");
		OnCoinChanged(0, 0);
		OnGemChanged(0, 0);
		Enter(callback);
	}

	public override void Close()
	{
		// Exit runs before the close callback.
		Exit();
		if (closeCallback != null)
		{
			closeCallback();
			closeCallback = null;
		}
	}

	void SkipSuccess(Mission newMission)
	{
		SetMissionCard(missionBars[index], newMission);
	}

	public void SkipMission(GameObject target)
	{
		if (target.transform.parent != null)
		{
			index = missionBars.IndexOf(target.transform.parent.gameObject);
		}
	}

	void ChangeMission(TweenBase sender)
	{
		// The TweenBase argument lets this serve as a tween's OnCompleted handler.
		if (index < missionList.Length)
			SetMissionCard(missionBars[index], missionList[index]);
		else
			EmptyBar();
	}

	void UpdateBar(TweenBase sender)
	{
		var missionBar = missionBars[index];
		var originalPos = missionBar.transform.localPosition;
		var outPos = originalPos;
		outPos.y = 400;

		// The steps run in order: 0.3 s out, then ChangeMission swaps the content while the bar is
		// away, then 0.3 s back and a 0.1 s pause. They ignore time scale, so they run even when
		// game time is stopped.
		TweenGroup.Obtain()
			.AppendTween(
				Tween.MoveTo(missionBar.transform, outPos, true)
				.SetDuration(0.3f)
				.SetEasing(TweenEasingFunctions.EaseOutBack)
				.SetUpdateType(TweenUpdateType.TimeScaleIndependent)
				.SetAutoCleanup(true)
				.OnCompleted(ChangeMission),
				Tween.MoveTo(missionBar.transform, originalPos, true)
				.SetDuration(0.3f)
				.SetEasing(TweenEasingFunctions.EaseOutBack)
				.SetUpdateType(TweenUpdateType.TimeScaleIndependent)
				.SetAutoCleanup(true)
			)
			.AppendDelay(0.1f)
			.SetMode(TweenGroupMode.Sequential)
			.SetAutoCleanup(true)
			.OnCompleted((s) =>
			{
				// index grows only after the whole sequence, so ChangeMission in the middle still
				// sees this bar.
				index++;
				if (repeat != null)
				{
					repeat();
				}
			})
			.Play();
	}

	void EmptyBar()
	{
		NGUITools.SetActive(missionBars[index], false);
	}

	void GetBonusExp()
	{
		var charXp = CharacterManager.GetExp(activeChar);
		var charLevel = CharacterManager.GetLevel(activeChar);
		var reqXp = CharacterManager.GetReqExp(activeChar);
		var xpReward = RecordMonitor.expGained;
		Tween<float>.Obtain()
			.SetStartValue(1)
			.SetEndValue(0)
			.SetDuration(1)
			.SetUpdateType(TweenUpdateType.TimeScaleIndependent)
			.SetAutoCleanup(true)
			.OnExecute((currentValue) =>
			{
				// The tween runs from 1 to 0, so percentage rises from 0 to 1.
				var percentage = 1 - currentValue;
				var finalXp = charXp + percentage * xpReward;
				if (finalXp >= reqXp)
				{
					// Only the experience left after the level-up is carried forward. With charXp
					// 80, reqXp 100 and a reward of 50, the threshold is hit at 0.4. The reward
					// becomes 30, the bar restarts from 0, and it ends at 30 toward the next
					// level's requirement.
					xpReward = charXp + xpReward - reqXp;
					charXp = 0;
					finalXp -= reqXp;
					charLevel++;
					reqXp = CharacterManager.GetReqExp(charLevel);
				}

				expSlider.value = (float)finalXp / reqXp;
				expNumber.text = ((int)finalXp).ToString("#,0") + "/" + reqXp.ToString("#,0");

				characterLevel.text = (charLevel + 1).ToString();
			})
			.OnCompleted((sender) =>
			{
				// Clearing repeat ends the bar loop; the caller's callback runs 1.5 s later.
				repeat = null;
				this.DoAfter(1.5f, callback);
			})
			.Play();
	}

	/// <summary>
	/// Refreshes the bars one after another (UpdateBar moves on through repeat), then counts up the
	/// bonus experience.
	/// </summary>
	void UpdateCurrentMission()
	{
		if (index < missionBars.Count)
		{
			// UpdateBar calls repeat when its sequence ends, which re-enters here for the next
			// bar.
			repeat = UpdateCurrentMission;
			UpdateBar(null);
		}
		else
		{
			GetBonusExp();
		}
	}

	public void UpdateAllMission(Action callback)
	{
		// Walking starts again from the first bar each time.
		index = 0;
		this.callback = callback;

		UpdateCurrentMission();
	}
}
