/*
 * Gates a skill behind a countdown. Use fires only when _cooldown has run out and the owner is
 * alive; it then restarts the countdown and passes ratio to Perform, which subclasses override.
 */
using System;
using UnityEngine;

public class PowerSkill : MonoBehaviour
{
	public float cooldown;
	public float baseDamage;
	public float bonusDamage;
	public float defaultCooldownCut;
	public float ratio = 1f;
	public float _cooldown;
	public event Action<float> onCutCooldown;

	protected DefaultBehavior behavior;

	public bool isReady { get { return _cooldown <= 0f && !behavior.target.IsDead; } }

	protected virtual void Awake()
	{
		behavior = GetComponent<DefaultBehavior>();
	}

	protected virtual void Update()
	{
		if (_cooldown > 0f)
			_cooldown -= Time.deltaTime;
	}

	public bool Use()
	{
		if (!isReady)
			return false;
		_cooldown = cooldown;
		Perform(ratio);
		return true;
	}

	public void Reset()
	{
		_cooldown = cooldown;
	}

	public void CutCooldown()
	{
		CutCooldown(defaultCooldownCut);
	}

	public void CutCooldown(float amount)
	{
		// A cut never pushes the countdown below zero (1.5 left minus 2 gives 0), and listeners
		// still receive the requested amount.
		_cooldown = Mathf.Max(0f, _cooldown - amount);
		if (onCutCooldown != null)
			onCutCooldown(amount);
	}

	protected virtual void Perform(object parameter) { }

	protected virtual void ConfirmSkill() { }

	protected void FinishSkill(int hit)
	{
		SendMessage("OnSkill", hit, SendMessageOptions.DontRequireReceiver);
	}
}
