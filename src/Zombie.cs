/*
 * Adds every enabled zombie to a shared static list and removes it on disable. On death it reports
 * bosses, requests a drop, counts a combo and schedules Dispose after disposeDelay. Dispose puts a
 * GroundRiser to sleep, or recycles the object when there is none.
 */
using System.Collections.Generic;
using UnityEngine;

public class Zombie : DefaultBehavior
{
	public static List<Zombie> zombies = new List<Zombie>();

	public ZombieData data;
	public float disposeDelay = 1f;

	private ZombieSkin _skin;

	public ZombieSkin skin
	{
		get { return _skin; }
		set
		{
			_skin = value;
			if (value != null)
				animator.runtimeAnimatorController = value.animator;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		zombies.Add(this);
		if (characterType == CharacterType.Boss)
			BossNotifier.Spawn(this);
	}

	protected virtual void OnDisable()
	{
		zombies.Remove(this);
		CancelInvoke("Dispose");
		stat.ClearModifiers();
	}

	private void OnDead()
	{
		if (characterType == CharacterType.Boss)
			BossNotifier.Kill(this);
		if (DropManager.Instance != null)
			DropManager.Instance.GetDrop(data.id, transform.position);
		ComboManager.Instance.AddCombo();
		Invoke("Dispose", disposeDelay);
	}

	private void Dispose()
	{
		GroundRiser riser = GetComponent<GroundRiser>();
		if (riser != null)
			riser.Sleep();
		else
			gameObject.Recycle();
	}

	public static void SleepAll()
	{
		// The loop runs over a copy because Dispose can disable a zombie, which removes it from
		// zombies during the loop.
		foreach (Zombie zombie in zombies.ToArray())
			zombie.Dispose();
	}
}
