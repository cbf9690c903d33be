/*
 * Hooks onto each game's final wave; after a delay it pauses time, forces the skill button
 * visible, cuts the player's skill cooldown and shows a labelled blocker on the button. A click on
 * that button ends the step, and OnEnd restores time, recycles the blocker and removes every event
 * subscription.
 */
using UnityEngine;

public class SkillTutorial : AbstractTutorial
{
	public float delay;
	public GameObject dynamicBlocker;
	private GameObject _dynamicBlocker;

	bool stoppedBySelf;

	BaseMenu controlGUI
	{
		get
		{
			return FindObjectOfType<VButtonControlGUI>();
		}
	}

	/// <summary>
	/// Subscribed per game so the final-wave handler is attached to the GameController instance of
	/// the running game and removed when that game ends.
	/// </summary>
	void OnGameStart()
	{
		GameController.Instance.onFinalWave += ForceUseSkill;
	}

	void OnGameEnd()
	{
		GameController.Instance.onFinalWave -= ForceUseSkill;
	}

	public override void OnStart()
	{
		ApplicationController.Instance.onStartGame += OnGameStart;
		ApplicationController.Instance.onEndGame += OnGameEnd;
	}

	public override void OnUpdate()
	{
	}

	public override void OnEnd()
	{
		if (stoppedBySelf)
		{
			Time.timeScale = 1;
		}

		if (_dynamicBlocker != null)
		{
			_dynamicBlocker.Recycle();
		}

		ApplicationController.Instance.onStartGame -= OnGameStart;
		ApplicationController.Instance.onEndGame -= OnGameEnd;
		GameController.Instance.onFinalWave -= ForceUseSkill;

		base.OnEnd();
	}

	GameObject ForceShowSkillButton()
	{
		// Walks a fixed path under VButtonControlGUI: the Common child, then SkillBtn.
		var skillBtn = controlGUI.transform.Find("Common").Find("SkillBtn").gameObject;
		NGUITools.SetActive(skillBtn, true);
		// A DisableObjectWaitingModule on the button is removed so it cannot switch the forced
		// button off again.
		var hideButton = skillBtn.GetComponent<DisableObjectWaitingModule>();
		if (hideButton != null)
		{
			Destroy(hideButton);
		}
		return skillBtn;
	}

	void ForceUseSkill()
	{
		Coroutiner.WaitAndDo(delay, ()=>{
			stoppedBySelf = true;
			Time.timeScale = 0;
			var btn = ForceShowSkillButton();
			var player = GameController.Instance.player.GetComponent<PlayerBehavior>();
			player.powerSkill.CutCooldown(1000);
			_dynamicBlocker = UIController.Instance.Show(dynamicBlocker, btn, Localization.Get("tutorial.skill.label"));
			var notifier = btn.AddComponent<ObjectNotifier>();
			notifier.onClickDelegate = OnEnd;

			controller.RemoveUpdate(this);
		});
	}
}
