/*
 * Holds the current boss and tells listeners when a boss spawns or dies, showing and hiding the
 * boss health bar. Kill clears BossInstance only when it is that same boss.
 */
using System;

public static class BossNotifier
{
	public static DefaultBehavior BossInstance;
	public static Action<Zombie> onBossSpawn;
	public static Action<Zombie> onBossKill;

	public static void Spawn(Zombie boss)
	{
		BossInstance = boss;
		BossHP.Show(boss);
		if (onBossSpawn != null)
			onBossSpawn(boss);
	}

	public static void Kill(Zombie boss)
	{
		if (BossInstance == boss)
			BossInstance = null;
		BossHP.Hide();
		if (onBossKill != null)
			onBossKill(boss);
	}
}
