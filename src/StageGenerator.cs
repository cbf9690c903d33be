/*
 * Builds a playable stage from a StageData in four coroutine steps run strictly in order: the
 * game-mode controller, the backdrop display, a "Script" object with day/night, combo and drop
 * managers, and the zombie spawner with its crystal. The static steps read shared inspector
 * settings through Instance, so a StageGenerator must exist before GenerateStage runs. Each step
 * first removes what the previous stage left, then creates fresh objects, awaiting each
 * ResourceManager.LoadAsync in turn. The crystal, coin rain and fever manager stay in static
 * fields so the next build and InitializeMovingStage can reach them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageGenerator : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; every static generation coroutine reads its inspector values
    /// through it.
    /// </summary>
    public static StageGenerator Instance { get; private set; }

    public string playerSpawnSound;
    public string playerSpawnEffect;
    public float followDelay;
    public float freeReviveChance;
    public float reviveDuration;
    public float warningDuration;
    public string warning;
    public string warningSound;
    public float finalPickUpDuration;
    public string daySound;
    public string nightSound;
    public float baseDecay;
    public float decayRate;
    public string crystal;
    public bool xAxis;
    public bool yAxis;
    public Vector2 threshold;
    public Vector2 offset;
    public bool smoothing;
    public bool infinite;
    public Vector2 min;
    public Vector2 max;
    public float spawnInterval;
    public float spawnDelay;
    public float spawnVariance;
    public string zapEffect;
    public string[] zapSounds;
    public float zapSize;
    public string[] dirtSounds;
    public string[] spawnSound;
    public float rageWaveMultiplier;
    public float stageXMin;
    public float stageXMax;
    public string coinRain;
    public string feverManager;
    public int goldyId;
    public int goldyChance;
    public string goldyDrop;

    //crystal explode variables
    public string crystalExplode;
    public string crumblingSound;
    public float crystalCrackDelay;
    public Color startColor1;
    public Color endColor1;
    public Color startColor2;
    public Color endColor2;

    /// <summary>
    /// A second StageGenerator only logs an error; it is not destroyed, and Instance keeps pointing
    /// at the first one.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(this);
            Instance = this;
        }
        else
        {
            Debug.LogError("More than one instance of " + GetType());
        }
    }

    /// <summary>
    /// Keeps the current controller when its runtime type matches the stage type, otherwise
    /// destroys it; forceDump destroys it regardless. Types are compared exactly, so a subclass
    /// counts as a mismatch. Example: a Defend stage after a NormalMode run sees gcType NormalMode,
    /// not DefendMode, and tears it down.
    /// </summary>
    private static System.Collections.IEnumerator GenerateGameController(StageData data, bool forceDump = false)
    {
        // Destroy previous GameController if any
        if (GameController.Instance != null)
        {
            if (forceDump)
            {
                Destroy(GameController.Instance.gameObject);
                GameController.ForceDestroy();
            }
            else
            {
                Type gcType = GameController.Instance.GetType();
                if (data.stageType == StageData.StageType.Normal && gcType != typeof(NormalMode))
                {
                    Destroy(GameController.Instance.gameObject);
                    GameController.ForceDestroy();
                }
                else if (data.stageType == StageData.StageType.Defend && gcType != typeof(DefendMode))
                {
                    Destroy(GameController.Instance.gameObject);
                    GameController.ForceDestroy();
                }
                else if (data.stageType == StageData.StageType.TimedAttack && gcType != typeof(TimedAttackMode))
                {
                    Destroy(GameController.Instance.gameObject);
                    GameController.ForceDestroy();
                }
                else if (data.stageType == StageData.StageType.Boss && gcType != typeof(BossMode))
                {
                    Destroy(GameController.Instance.gameObject);
                    GameController.ForceDestroy();
                }
            }
        }

        // Unity's Destroy takes effect at the end of the frame, so waiting one frame lets the old
        // controller go before its replacement is set up.
        yield return null;

        // If GameController.Instance is still set here, that controller is reused and cast to the
        // mode type; otherwise a component of the mode's type is added to this new object.
        GameObject gcObject = new GameObject("GameController");
        GameController gameController = GameController.Instance;
        switch (data.stageType)
        {
            case StageData.StageType.Normal:
                if (gameController == null)
                {
                    // A stage started from the Character menu's TryNow is the trial run.
                    gameController = CharacterManager.trialCharacter != null ? gcObject.AddComponent<DummyGame>() : gcObject.AddComponent<NormalMode>();
                }
                NormalMode normalMode = gameController as NormalMode;
                normalMode.maxWaveCount = data.maxWaveCount;
                normalMode.finalWave = data.finalWave;
                break;
            case StageData.StageType.Defend:
                if (gameController == null)
                {
                    gameController = gcObject.AddComponent<DefendMode>();
                }
                DefendMode defendMode = gameController as DefendMode;
                defendMode.maxWaveCount = data.maxWaveCount;
                defendMode.finalWave = data.finalWave;

                // One slot per NPC key; each load is awaited before the next one starts.
                GameObject[] _npcs = new GameObject[data.npcString.Length];

                for (int i = 0; i < data.npcString.Length; i++)
                {
                    yield return ResourceManager.LoadAsync(data.npcString[i], delegate (GameObject obj) { _npcs[i] = obj; });
                }

                defendMode.npcs = _npcs;
                defendMode.npcHealth = data.npcHealth;
                break;
            case StageData.StageType.TimedAttack:
                if (gameController == null)
                {
                    gameController = gcObject.AddComponent<TimedAttackMode>();
                }
                TimedAttackMode timedMode = gameController as TimedAttackMode;
                timedMode.duration = data.duration;
                break;
            case StageData.StageType.Boss:
                if (gameController == null)
                {
                    gameController = gcObject.AddComponent<BossMode>();
                }
                BossMode bossMode = gameController as BossMode;
                // Boss mode takes its final pick-up time from the inspector rather than from the
                // stage data.
                bossMode.finalPickUpDuration = Instance.finalPickUpDuration;
                break;
        }

        // Every mode is treated as a BasicGame for the shared player, revive, warning and
        // end-dialog settings below.
        BasicGame basicGame = gameController as BasicGame;
        yield return ResourceManager.LoadAsync(Instance.playerSpawnSound, delegate (AudioClip obj) { basicGame.spawnSound = obj; });
        yield return ResourceManager.LoadAsync(Instance.playerSpawnEffect, delegate (GameObject obj) { basicGame.spawnEffect = obj; });
        basicGame.followDelay = Instance.followDelay;
        basicGame.freeReviveChance = Instance.freeReviveChance;
        // Timed attack stages get a revive duration of zero; every other type uses the inspector
        // value.
        basicGame.reviveDuration = (data.stageType == StageData.StageType.TimedAttack) ? 0 : Instance.reviveDuration;
        basicGame.warningDuration = Instance.warningDuration;
        yield return ResourceManager.LoadAsync(Instance.warning, delegate (GameObject obj) { basicGame.warning = obj; });
        yield return ResourceManager.LoadAsync(Instance.warningSound, delegate (AudioClip obj) { basicGame.warningSound = obj; });

        yield return ResourceManager.LoadAsync(data.winDialogString, delegate (GameObject obj) { basicGame.winDialog = obj; });
        yield return ResourceManager.LoadAsync(data.loseDialogString, delegate (GameObject obj) { basicGame.loseDialog = obj; });
        yield return ResourceManager.LoadAsync(data.winJingleString, delegate (AudioClip obj) { basicGame.winJingle = obj; });
        yield return ResourceManager.LoadAsync(data.loseJingleString, delegate (AudioClip obj) { basicGame.loseJingle = obj; });

        // The Pausable goes on the new object, with collider and renderer handling switched off.
        Pausable p = gcObject.AddComponent<Pausable>();
        p.skipCollider = true;
        p.skipRenderer = true;
    }

    /// <summary>
    /// Loads one StageDisplayData per key, then hands the array to StageDisplayManager and resets
    /// the display to index 0.
    /// </summary>
    private static System.Collections.IEnumerator GenerateStageDisplay(StageData data)
    {
        StageDisplayData[] _stages = new StageDisplayData[data.stagesString.Length];
        for (int i = 0; i < data.stagesString.Length; i++)
        {
            string stageString = data.stagesString[i];
            // When the stored parallax setting is 0, the low variant of each display is loaded by
            // appending "Low" to its key, so key X becomes XLow; a missing preference defaults to
            // 1 and keeps the plain key.
            SecureInt plxSetting = SecurePrefs.GetInt("parallax_settings", 1);
            if (plxSetting == 0)
            {
                stageString += "Low";
            }

            yield return ResourceManager.LoadAsync(stageString, delegate (StageDisplayData obj) { _stages[i] = obj; });
        }

        // The manager receives the array only after every load has been awaited, and Hide, Show
        // and ResetIndex run after that.
        StageDisplayManager.Instance.stages = _stages;
        StageDisplayManager.Instance.randomStage = data.randomStage;
        StageDisplayManager.Instance.Hide(0);
        StageDisplayManager.Instance.Show(0, 0, false);
        StageDisplayManager.Instance.ResetIndex();
    }

    /// <summary>
    /// Replaces the object named "Script", clearing the DayTimeController, ComboManager and
    /// DropManager singletons along with it, then rebuilds all three from stage data and inspector
    /// values.
    /// </summary>
    private static System.Collections.IEnumerator GenerateScript(StageData data)
    {
        // Destroy previous Script if any
        GameObject script = GameObject.Find("Script");
        if (script != null)
        {
            Destroy(script);
            DayTimeController.ForceDestroy();
            ComboManager.ForceDestroy();
            DropManager.ForceDestroy();
        }

        // Waits a frame so the destroyed object and its components are gone before the
        // replacements are added.
        yield return null;

        script = new GameObject("Script");

        DayTimeController dtc = script.AddComponent<DayTimeController>();
        dtc.dayDuration = data.dayDuration;
        dtc.nightDuration = data.nightDuration;
        dtc.transitionTime = data.transitionTime;
        yield return ResourceManager.LoadAsync(Instance.daySound, delegate (AudioClip obj) { dtc.daySound = obj; });
        yield return ResourceManager.LoadAsync(Instance.nightSound, delegate (AudioClip obj) { dtc.nightSound = obj; });
        dtc.startingState = data.startingState;
        // RefreshListener runs after the day/night controller is configured and after
        // GenerateStageDisplay has assigned the stages, an order that GenerateStageCo enforces.
        StageDisplayManager.Instance.RefreshListener();

        ComboManager cm = script.AddComponent<ComboManager>();
        cm.baseDecay = Instance.baseDecay;
        cm.decayRate = Instance.decayRate;

        yield return null;

        DropManager dm = script.AddComponent<DropManager>();
        dm.delay = data.dropDelay;
        // Each entry is added when its load completes, keyed by the stage data's drop id.
        Dictionary<int, DropData> _dropTable = new Dictionary<int, DropData>();
        foreach (KeyValuePair<int, string> kp in data.dropTableStrings)
        {
            void ds(DropData obj)
            {
                _dropTable.Add(kp.Key, obj);
            }
            yield return ResourceManager.LoadAsync<DropData>(kp.Value, ds);
        }
        // Goldy data might be missing
        if (data.goldyDrop == null || data.goldyDrop.Equals(string.Empty))
        {
            yield return ResourceManager.LoadAsync(Instance.goldyDrop, delegate (DropData obj) { _dropTable.Add(Instance.goldyId, obj); });
        }
        else
        {
            yield return ResourceManager.LoadAsync(data.goldyDrop, delegate (DropData obj) { _dropTable.Add(Instance.goldyId, obj); });
        }
        dm.dropTable = _dropTable;

        // Generic drops keep the order of genericDropStrings, since each load is awaited before
        // the next one starts.
        List<DropData> _genericDrops = new List<DropData>();
        foreach (string key in data.genericDropStrings)
        {
            void gs(DropData obj)
            {
                _genericDrops.Add(obj);
            }
            yield return ResourceManager.LoadAsync<DropData>(key, gs);
        }
        dm.genericDrops = _genericDrops;
        // A Pausable with default settings, unlike the ones on the game controller and spawner.
        script.AddComponent<Pausable>();
    }

    /// <summary>
    /// These outlive each build so the next call can remove them and InitializeMovingStage can
    /// target the crystal.
    /// </summary>
    private static GameObject _crystal;
    private static GameObject _coinRain;
    private static GameObject _feverManager;
    /// <summary>
    /// Replaces the crystal, the boss effects and the spawner, then builds a new spawner object
    /// whose components depend on the stage type.
    /// </summary>
    private static System.Collections.IEnumerator GenerateSpawner(StageData data)
    {
        // Destroy previous spawner and crystal
        if (_crystal != null)
        {
            Destroy(_crystal);
        }

        // The crystal is spawned at its prefab's own position. _crystal is set only inside this
        // callback, and zapSource and the boss renderer lookups read it later.
        yield return ResourceManager.LoadAsync(Instance.crystal, delegate (GameObject obj)
        {
            var position = obj.transform.position;
            _crystal = obj.Spawn(position);
        });
        
        // Destroy previous coin particle effect
        if (_coinRain != null)
        {
            // The previous coin rain and fever manager are released with Recycle, the counterpart
            // of the Spawn calls below.
            _coinRain.Recycle();
        }
        // Destroy previous FeverManager if any
        if (_feverManager != null)
        {
            _feverManager.Recycle();
            FeverManager.ForceDestroy();
        }

        // Destroy previous spawner if any
		if (BasicZombieSpawner.Instance != null)
        {
            Destroy(BasicZombieSpawner.Instance.gameObject);
			BasicZombieSpawner.ForceDestroy();
        }

        GameObject spawnerObj = new GameObject("spawner");
        // Defend stages leave the spawner untagged; every other type gets the FollowPlayer tag.
        if(data.stageType != StageData.StageType.Defend)
        {
            spawnerObj.tag = "FollowPlayer";
        }
		
        // Every Follow setting comes from the inspector and is the same for every stage type.
        Follow follow = spawnerObj.AddComponent<Follow>();
        follow.xAxis = Instance.xAxis;
        follow.yAxis = Instance.yAxis;
        follow.threshold = Instance.threshold;
        follow.offset = Instance.offset;
        follow.smoothing = Instance.smoothing;
        follow.infinite = Instance.infinite;
        follow.min = Instance.min;
        follow.max = Instance.max;

        BasicZombieSpawner spawner = null;
        switch (data.stageType)
        {
            case StageData.StageType.Normal:
            case StageData.StageType.Defend:
            case StageData.StageType.TimedAttack:
                // Normal, defend and timed attack stages share the basic spawner. Only boss stages
                // swap in BossZombieSpawner, which must derive from it, and add the crystal and
                // fever setup.
                spawner = spawnerObj.AddComponent<BasicZombieSpawner>();
                break;
            case StageData.StageType.Boss:
                spawner = spawnerObj.AddComponent<BossZombieSpawner>();

                BossZombieSpawner bossSpawner = spawner as BossZombieSpawner;
                bossSpawner.crystalObject = _crystal.GetComponent<Animator>();
                // The crystal prefab must contain a child path sprite/crystal with a
                // SpriteRenderer; if it does not, Transform.Find returns null and the chained call
                // throws a NullReferenceException.
                bossSpawner.crystalRenderer = _crystal.transform.Find("sprite").Find("crystal").GetComponent<SpriteRenderer>();

                // set crystal destroy here
                yield return ResourceManager.LoadAsync(Instance.crystalExplode, delegate (GameObject obj) { bossSpawner.crystalExplodeEffect = obj; });
                yield return ResourceManager.LoadAsync(Instance.crumblingSound, delegate (AudioClip obj) { bossSpawner.crumblingSound = obj; });
                bossSpawner.crystalCrackAfter = Instance.crystalCrackDelay;
                bossSpawner.startColor1 = Instance.startColor1;
                bossSpawner.endColor1 = Instance.endColor1;
                bossSpawner.startColor2 = Instance.startColor2;
                bossSpawner.endColor2 = Instance.endColor2;
                bossSpawner.bossCrystalValue = data.crystallValue;
                bossSpawner.bossID = data.bossId;

                // coin rain particle effect
                yield return ResourceManager.LoadAsync(Instance.coinRain, delegate (GameObject obj)
                {
                    _coinRain = obj.Spawn(obj.transform.position);
                    CoinParticle cp = _coinRain.GetComponent<CoinParticle>();
                    cp.planeRefs = StageDisplayManager.Instance.particlePlanes;
                });
                yield return ResourceManager.LoadAsync(Instance.feverManager, delegate (GameObject obj)
                {
                    _feverManager = obj.Spawn();
                    FeverManager feverManager = _feverManager.GetComponent<FeverManager>();
                    feverManager.coinRain = _coinRain.GetComponent<CoinParticle>();
                });
                break;
        }
        // Spawn timing and zap settings apply to every type after the branch; zapSource needs
        // _crystal from the earlier load.
        spawner.spawnInterval = Instance.spawnInterval;
        spawner.spawnDelay = Instance.spawnDelay;
        spawner.spawnVariance = Instance.spawnVariance;
        spawner.zapSource = _crystal.transform;
        yield return ResourceManager.LoadAsync(Instance.zapEffect, delegate (GameObject obj) { spawner.zapEffect = obj; });

        // Each sound array has one slot per inspector key, and each load is awaited in turn.
        AudioClip[] _zapSounds = new AudioClip[Instance.zapSounds.Length];
        for (int i = 0; i < Instance.zapSounds.Length; i++)
        {
            yield return ResourceManager.LoadAsync(Instance.zapSounds[i], delegate (AudioClip obj) { _zapSounds[i] = obj; });
        }
        spawner.zapSounds = _zapSounds;

        spawner.zapSize = Instance.zapSize;

        AudioClip[] _dirtSounds = new AudioClip[Instance.dirtSounds.Length];
        for (int i = 0; i < Instance.dirtSounds.Length; i++)
        {
            yield return ResourceManager.LoadAsync(Instance.dirtSounds[i], delegate (AudioClip obj) { _dirtSounds[i] = obj; });
        }
        spawner.dirtSounds = _dirtSounds;

        AudioClip[] _spawnSound = new AudioClip[Instance.spawnSound.Length];
        for (int i = 0; i < Instance.spawnSound.Length; i++)
        {
            yield return ResourceManager.LoadAsync(Instance.spawnSound[i], delegate (AudioClip obj) { _spawnSound[i] = obj; });
        }
        spawner.spawnSound = _spawnSound;

        spawner.minZombies = data.minZombies;
        spawner.maxZombies = data.maxZombies;
        spawner.waveInterval = data.waveInterval;
        spawner.spawnTable = data.spawnTable;
        spawner.rageWaveMultiplier = Instance.rageWaveMultiplier;

        BasicZombieSpawner.goldyID = Instance.goldyId;
        // A negative stage goldyChance falls back to the inspector value: data -1 with inspector 5
        // gives 5, while data 0 stays 0. goldyID and goldenChance are static, so they apply to the
        // spawner class as a whole.
        BasicZombieSpawner.goldenChance = data.goldyChance >= 0 ? data.goldyChance : Instance.goldyChance;

        // Defend stages use the double random position decorator and all others use the single
        // one; both get the stage data's x range.
        if (data.stageType == StageData.StageType.Defend)
        {
            DoubleRandomPositionDecorator drpd = spawnerObj.AddComponent<DoubleRandomPositionDecorator>();
            drpd.xMin = data.xMin;
            drpd.xMax = data.xMax;
        }
        else
        {
            RandomPositionDecorator rpd = spawnerObj.AddComponent<RandomPositionDecorator>();
            rpd.xMin = data.xMin;
            rpd.xMax = data.xMax;
        }

        ZombieDecorator zd = spawnerObj.AddComponent<ZombieDecorator>();
        zd.growth = data.growth;

        FleetingZombieChecker fzc = spawnerObj.AddComponent<FleetingZombieChecker>();
        // FleetingZombieChecker gets the inspector's stage x bounds, not the stage data's xMin and
        // xMax.
        fzc.xMin = Instance.stageXMin;
        fzc.xMax = Instance.stageXMax;

        Pausable p = spawnerObj.AddComponent<Pausable>();
        p.skipRenderer = true;
        p.skipCollider = true;
    }

    /// <summary>
    /// Points the Follow on the scene object named MovingStage at the crystal on the y axis, with
    /// offset (0, -1). GenerateSpawner must have set _crystal first, and that object must carry a
    /// Follow component.
    /// </summary>
    public static void InitializeMovingStage()
    {
        GameObject mStage = GameObject.Find("MovingStage");
        Follow mFollow = mStage.GetComponent<Follow>();
        mFollow.target = _crystal;
        mFollow.yAxis = true;
        mFollow.offset = new Vector2(0, -1);
    }

    /// <summary>
    /// Each step is awaited before the next begins. The script step's RefreshListener and the boss
    /// spawner's particlePlanes read StageDisplayManager state that the display step sets up.
    /// </summary>
    private static System.Collections.IEnumerator GenerateStageCo(StageData data, bool forceDump = false)
    {
        yield return Coroutiner.StartCoroutineDelegate(GenerateGameController(data, forceDump));
        yield return Coroutiner.StartCoroutineDelegate(GenerateStageDisplay(data));
        yield return Coroutiner.StartCoroutineDelegate(GenerateScript(data));
        yield return Coroutiner.StartCoroutineDelegate(GenerateSpawner(data));
    }

    /// <summary>
    /// Returns the outer coroutine so callers can yield on the whole build.
    /// </summary>
    public static Coroutine GenerateStage(StageData data, bool forceDump = false)
    {
        return Coroutiner.StartCoroutineDelegate(GenerateStageCo(data, forceDump));
    }

    public static Coroutine GenerateStage(Stage stage, bool forceDump = false)
    {
        // Resolves the Stage to its StageData through StageManager first.
        return GenerateStage(StageManager.GetStageData(stage), forceDump);
    }

    public static Coroutine GenerateStage(bool forceDump = false)
    {
        // Builds StageManager.playedStage.
        return GenerateStage(StageManager.playedStage, forceDump);
    }
}
