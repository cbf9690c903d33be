/*
 * Extends NormalMode with NPCs the player must protect. The game is lost once every spawned NPC is
 * dead, and won once the final wave has spawned, no zombies remain and the player is alive. NPCs
 * are spawned from the npcs prefabs in Start and on each game start. When enough already exist,
 * they are reset to npcHealth and revived instead. Each tick either handles the loss once, or
 * starts the final wave when the spawner's wave interval has passed or when no zombies are left.
 */
using UnityEngine;

public class DefendMode : NormalMode
{
	public GameObject[] npcs;
	public float npcHealth;

	private GameObject[] _npcs;
	private DefaultBehavior[] _npcBehaviors;
	
	private bool isLost;

	protected override void OnRun()
	{
		bool isAllNPCDead = true;
		// Before any NPCs exist, the check counts them as not all dead, so no loss can fire.
		if (_npcBehaviors == null)
			isAllNPCDead = false;
		else
			foreach (var behavior in _npcBehaviors)
				if (!behavior.target.IsDead)
				{
					isAllNPCDead = false;
					break;
				}

		if (isAllNPCDead && !isLost)
		{
			HideCommonControl();

			// Setting isLost first keeps this branch and the win checks from running on later
			// ticks.
			isLost = true;

			// Half-speed slow motion runs during the loss menu, and the delayed callback restores
			// normal speed before calling Lose.
			Time.timeScale = 0.5f;

			player.AddComponent<Invulnerable>();
			var playerBehavior = player.GetComponent<PlayerBehavior>();
			playerBehavior.Exclude();

			MenuState state = new MenuState
			{
				menuGroup = ResourceManager.Load<MenuGroup>(ApplicationController.Instance.mainMenuGroup),
				menuName = "BeforeEnd",
				sceneName = Application.loadedLevelName,
				appState = ApplicationController.AppState.InGame,
			};
			UIController.Instance.GoTo(state);

			CoroutineHelper.DoAfter(this, 2.5f, () =>
				{
					Time.timeScale = 1;
					Lose();
				});
		}
		else if (!needToSpawn &&
				!isWin &&
				!isLost)
		{
			if (!isFinalWave)
			{
				// Unscaled time keeps the wait unaffected by the slow motion. For example,
				// lastSpawn at 10, a current time of 25 and an interval of 15 start the final
				// wave.
				var t = Time.unscaledTime - lastSpawn;
				if (t >= BasicZombieSpawner.Instance.waveInterval ||
					Zombie.zombies.Count == 0)
				{
					FinalWave(SpawnFinalWave);
				}
			}
			else if (finalWaveSpawned)
			{
				if (Zombie.zombies.Count == 0)
				{
					var behavior = player.GetComponent<PlayerBehavior>();
					if (!behavior.target.IsDead)
						Win();
				}
			}
		}
	}

	void Start()
	{
		SpawnNPC();
	}

	void OnDestroy()
	{
		// NPCs are recycled to match the Spawn call in SpawnNPC.
		if (_npcs != null)
			foreach (var npc in _npcs)
				npc.Recycle();
	}

	protected override void OnStartGame()
	{
		base.OnStartGame();

		isLost = false;

		SpawnNPC();

		// Makes the spawner follow the player on the y axis only.
		var follow = BasicZombieSpawner.Instance.GetComponent<Follow>();
		if (follow)
		{
			follow.target = player;
			follow.xAxis = false;
			follow.yAxis = true;
		}
	}

	protected override void OnEndGame()
	{
		foreach (var behavior in _npcBehaviors)
			behavior.Exclude();
	}

	void SpawnNPC()
	{
		// A new set is spawned only when none exists or it is shorter than npcs. Because Start
		// spawns first, the call from OnStartGame usually takes the reuse branch below.
		if (_npcs == null ||
			_npcs.Length < npcs.Length)
		{
			if (npcs != null)
			{
				_npcs = new GameObject[npcs.Length];
				_npcBehaviors = new DefaultBehavior[npcs.Length];
				for (var i = 0; i < npcs.Length; i++)
				{
					var npc = npcs[i].Spawn<GameObject>();
					var behavior = npc.GetComponent<DefaultBehavior>();
					behavior.stat.health = npcHealth;
					// Marks the stats dirty so the new health is applied, then refreshes the
					// target's health.
					behavior.stat.SetDirty(true);
					behavior.target.UpdateHealth();
					_npcs[i] = npc;
					_npcBehaviors[i] = behavior;
				}
			}
		}
		else
			foreach (var behavior in _npcBehaviors)
			{
				behavior.stat.health = npcHealth;
				behavior.stat.SetDirty(true);
				// Revives every Revivable under the NPC, so NPCs that died in an earlier game come
				// back.
				foreach (var r in behavior.GetComponentsInChildren(typeof(Revivable)))
				{
					var revivable = (Revivable)r;
					revivable.Revive();
				}
			}
	}
}
