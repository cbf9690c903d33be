/*
 * Adds a crystal to the wave spawner. Kills of ordinary zombies fill the crystal and tint
 * crystalRenderer, and once bossCrystalValue kills are reached the boss is spawned. Killing the
 * boss cracks the crystal; after crystalCrackAfter seconds it is destroyed and onCrystalDestroyed
 * is raised. Reset and UpdateBoss start the count over.
 */
using System;
using UnityEngine;

public class BossZombieSpawner : BasicZombieSpawner
{
	public int bossCrystalValue;
	public int bossID;
	public Animator crystalObject;
	public SpriteRenderer crystalRenderer;
	public GameObject crystalExplodeEffect;
	public AudioClip crumblingSound;
	public float crystalCrackAfter;
	public Color startColor1;
	public Color endColor1;
	public Color startColor2;
	public Color endColor2;
	public event Action onCrystalDestroyed;

	private Zombie boss;

	public int zombieKilledCount { get; private set; }

	/// <summary>
	/// With bossCrystalValue 20 and 10 kills, the ratio is 0.5. A bossCrystalValue of 0 or less
	/// counts as full.
	/// </summary>
	public float killRatio { get { return bossCrystalValue > 0 ? Mathf.Clamp01((float)zombieKilledCount / bossCrystalValue) : 1f; } }

	protected override void OnZombieSpawned(Zombie zombie)
	{
		Action<DefaultBehavior> handler = null;
		// The handler unsubscribes itself on the first death, so each spawned zombie reports only
		// one kill.
		handler = delegate
		{
			zombie.target.onDead -= handler;
			OnKill(zombie);
		};
		zombie.target.onDead += handler;
	}

	private void OnKill(Zombie zombie)
	{
		if (zombie == boss)
		{
			boss = null;
			if (crystalObject != null)
				crystalObject.SetTrigger("crack");
			CoroutineHelper.DoAfter(this, crystalCrackAfter, DestroyCrystal);
			return;
		}
		// Kills made while the boss lives, or after the count is full, are not counted.
		if (boss != null || killRatio >= 1f)
			return;
		zombieKilledCount++;
		if (crystalRenderer != null)
			crystalRenderer.color = Color.Lerp(startColor1, endColor1, killRatio);
		if (killRatio >= 1f)
			boss = SpawnZombie(bossID, -1).GetComponent<Zombie>();
	}

	private void DestroyCrystal()
	{
		if (crumblingSound)
			crumblingSound.PlayOneShot(false);
		if (crystalExplodeEffect != null && crystalObject != null)
			crystalExplodeEffect.Spawn(crystalObject.transform.position);
		if (onCrystalDestroyed != null)
			onCrystalDestroyed();
	}

	public void UpdateBoss()
	{
		zombieKilledCount = 0;
		boss = null;
		if (crystalRenderer != null)
			crystalRenderer.color = startColor1;
		if (crystalObject != null)
			crystalObject.SetTrigger("restore");
	}

	public override void Reset()
	{
		base.Reset();
		UpdateBoss();
	}
}
