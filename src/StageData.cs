/*
 * Turns one stage row, given as a column-name dictionary, into typed fields: enums parsed from
 * names, comma lists split into arrays, a JSON drop table turned into an int-keyed map, and spawn
 * bounds and zombie stats turned into numbers. Wave assets are loaded by path only when spawnTable
 * or finalWave is read. StageDisplayData is a separate asset that holds a sprite for each
 * background layer, the night colors, and the day and night decor objects for those layers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StageData
{
	public enum StageType{ Normal, Defend, TimedAttack, Boss };

	public int id;
	public StageType stageType;
	public string winDialogString;
	public string loseDialogString;
	public string winJingleString;
	public string loseJingleString;
	public int maxWaveCount;
	public string[] npcString;
	public int npcHealth;
	public float duration;
	public string[] stagesString;
	public bool randomStage;

	public float dayDuration;
	public float nightDuration;
	public float transitionTime;
	public DayTimeController.DayState startingState;
	public float dropDelay;

	public Dictionary<int, string> dropTableStrings;
	public string[] genericDropStrings;

	public int minZombies;
	public int maxZombies;
	public float waveInterval;
	private string _spawnTableString;
	private WaveList _spawnTable;

	public int goldyChance;
	public string goldyDrop;
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
	public ZombieGrowth growth;

	public int crystallValue;
	public int bossId;

	public StageData(Dictionary<string, object> data)
	{
		id = (int)data ["id"];
		// Enum.Parse matches the stored text against member names, so the type column must hold a
		// name such as Boss; an unknown name throws.
		stageType = (StageType)(int)Enum.Parse (typeof(StageType), (string)data ["type"]);
		winDialogString = (string)data ["win_dialog"];
		loseDialogString = (string)data ["lose_dialog"];
		winJingleString = (string)data ["win_jingle"];
		loseJingleString = (string)data ["lose_jingle"];
		maxWaveCount = (int)data ["max_wave"];
		npcString = ((string)data ["npc"]).Split (',');
		npcHealth = (int)data ["npc_health"];
		duration = (float)Convert.ToDouble (data ["duration"]);
		stagesString = ((string)data ["stages"]).Split (',');
		randomStage = Convert.ToBoolean (data["random_stage"]);
		dayDuration = (float)Convert.ToDouble (data ["day_duration"]);
		nightDuration = (float)Convert.ToDouble (data ["night_duration"]);
		transitionTime = (float)Convert.ToDouble (data ["transition_time"]);
		startingState = (DayTimeController.DayState)(int)Enum.Parse (typeof(DayTimeController.DayState), (string)data ["start_state"]);
		dropDelay = (float)Convert.ToDouble (data ["drop_delay"]);
		JSONObject dropJson = new JSONObject ((string) data ["drop_table"]);
		dropTableStrings = new Dictionary<int, string> ();
		// Drop table keys are numeric strings converted to int; two keys that convert to the same
		// number make Add throw.
		foreach (string key in dropJson.keys) {
			dropTableStrings.Add(Convert.ToInt32 (key), dropJson[key].str);
		}
		genericDropStrings = ((string)data["generic_drop"]).Split(',');
		minZombies = (int)data ["min_zombies"];
		maxZombies = (int)data ["max_zombies"];
		waveInterval = (float)Convert.ToDouble (data ["wave_interval"]);
		_spawnTableString = (string)data ["spawn_table"];
		goldyChance = (int)data ["goldy_chance"];
		goldyDrop = (string)data ["goldy_drop"];
		// random_pos holds four comma-separated numbers in the order xMin, xMax, yMin, yMax; fewer
		// than four entries make the indexing below throw.
		string[] randomPos = ((string)data ["random_pos"]).Split (',');
		xMin = (float)Convert.ToDouble (randomPos [0]);
		xMax = (float)Convert.ToDouble (randomPos [1]);
		yMin = (float)Convert.ToDouble (randomPos [2]);
		yMax = (float)Convert.ToDouble (randomPos [3]);
		// Each tween starts and ends at the same column value, so the Linear 60-unit ramp stays
		// flat: a health of 100 stays 100.
		growth = new ZombieGrowth () {
			healthData = new TweenData {
				type = DaikonForge.Tween.EasingType.Linear,
				duration = 60,
				start = (float)Convert.ToDouble (data ["health"]),
				end = (float)Convert.ToDouble (data ["health"])
			},
			damageData = new TweenData {
				type = DaikonForge.Tween.EasingType.Linear,
				duration = 60,
				start = (float)Convert.ToDouble (data ["damage"]),
				end = (float)Convert.ToDouble (data ["damage"])
			},
			speedData = new TweenData {
				type = DaikonForge.Tween.EasingType.Linear,
				duration = 60,
				start = (float)Convert.ToDouble (data ["speed"]),
				end = (float)Convert.ToDouble (data ["speed"])
			},
		};
		crystallValue = (int)data ["crystal_value"];
		bossId = (int)data ["boss_id"];
	}

	public WaveList finalWave {
		get {
			// This value is not cached. Each read loads the asset whose path is the spawn table
			// path plus Final, so a path Waves1 gives Waves1Final.
			return ResourceManager.Load<WaveList> (_spawnTableString + "Final");
		}
	}

	public WaveList spawnTable
	{
		get
		{
			// The asset is loaded on first read and kept; if the load returns null the field stays
			// null and the next read tries again.
			if (_spawnTable == null)
			{
				_spawnTable = ResourceManager.Load<WaveList>(_spawnTableString);
			}
			return _spawnTable;
		}
	}
}

public class StageDisplayData  : ScriptableObject
{
    public string name;
    public string achievementInternalID;
    public Sprite sky;
	public Sprite background;
	public Sprite farMid;
	public Sprite nearMid;
	public Sprite floor;
	public Sprite foreground;
    public Color ambientNightColor;
    public Color nightColor;
    public GameObject skyDecor;
    public GameObject backDecor;
    public GameObject farDecor;
    public GameObject nearDecor;
    public GameObject floorDecor;
    public GameObject foreDecor;
    public GameObject skyDecorNight;
    public GameObject backDecorNight;
    public GameObject farDecorNight;
    public GameObject nearDecorNight;
    public GameObject floorDecorNight;
    public GameObject foreDecorNight;
}
