/*
 * Boots the game and routes it between menus, scenes and play. Start connects the backend;
 * OnConnected downloads the data file and OnDataFileReceived loads player data and starts a sync.
 * OnSyncComplete spawns the SDK object, whose init event runs InitializeData, which opens the
 * intro or the main menu. Along the way the loading bar climbs through the connecting, updating
 * and sync fractions. MainMenu, GoToMenu and StartGame set state and pass a MenuState with a
 * coroutine callback to UIController.GoTo. Pausing or quitting saves prefs, closes the analytics
 * session and schedules local notifications; resuming opens a new session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ApplicationController : MonoBehaviour
{
    /// <summary>
    /// MainMenu, GoToMenu and StartGame set this, as does ChangeState. EndGame only acts in InGame,
    /// and the delayed title spawn in _MainMenu only happens in MainMenu.
    /// </summary>
    public enum AppState {
        MainMenu,
        Menu,
        InGame,
    }

    private string targetMenuName;

    public int targetFrameRate = 30;
    public int fillrateThreshold;
    public int sysMemThreshold;
    public float reminderDelay;
    public string title;
    public float titleDelay;
    public string language;
    public string mainMenuGroup;
    public string detailMenuGroup;
    public string pauseMenuGroup;
    public GameObject backendService;

    public GameObject initLoadingScreen;
    public UISlider initLoadingBar;
    public UILabel initLoadingLabel;
    public string connectingLabel;
    public string updatingLabel;
    public string syncLabel;
    public string loadingLabel;
    /// <summary>
    /// Fractions of the startup loading bar. With connectingPart 0.2 and updatingPart 0.5, a
    /// download at progress 0.5 shows 0.2 + 0.5 * 0.5 = 0.45. After the sync the bar shows all
    /// three fractions added together.
    /// </summary>
    public float connectingPart;
    public float updatingPart;
    public float syncPart;

    public TutorialManager tutorialManager;
    public TutorialModule moduleToWait;
    public TutorialModule chestTutorial;
    public TutorialModule[] navModules;

    public GameObject fentazaSDK;

    public string intro;

    private IBackendService _backendService;
    /// <summary>
    /// Set by ChangeScene. _MainMenu only rebuilds the stage when an actual scene load happened,
    /// not when the target scene was already loaded.
    /// </summary>
    private bool isSceneChanged = false;
    private GameObject _title;
    /// <summary>
    /// Becomes true in InitializeData. Until then OnApplicationPause does nothing, so no session is
    /// recorded before characters and data exist.
    /// </summary>
    private bool isInitialized = false;

    public AppState state { get; private set; }
    /// <summary>
    /// Allocated at screen size in Awake. GetScreenShot fills it before a switch into MenuScene.
    /// </summary>
    public Texture2D screenShot { get; private set; }
    public static ApplicationController Instance { get; private set; }

    public event Action onStartGame;
    public event Func<IEnumerator> onStartGameAsync;
    public event Action onEndGame;
    public event Func<IEnumerator> onEndGameAsync;
    public event Action<int> onSceneChanged;
    public event Func<int, IEnumerator> onSceneChangedAsync;

    /// <summary>
    /// Keeps the first instance as Instance. A later one only logs an error and still runs the rest
    /// of Awake.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Debug.LogError("More than one instance of " + GetType());
        }

        screenShot = new Texture2D(Screen.width, Screen.height);

        Localization.language = language;
        Application.targetFrameRate = targetFrameRate;

        // Graphic Quality
        int quality = QualitySettings.GetQualityLevel();
        // When no saved setting exists, the current quality level is the default, so the first run
        // keeps the engine's level.
        SecureInt SecurePrefsQuality = SecurePrefs.GetInt("graphic_settings", quality);
        QualitySettings.SetQualityLevel(SecurePrefsQuality, true);

        // Parallax
        if (SecurePrefs.GetInt("parallax_settings", -1) < 0) {
            SecurePrefs.SetInt("parallax_settings", 1);
        }
    }

    void Start()
    {
        initLoadingLabel.text = Localization.Get(connectingLabel);

        // The referenced object must carry a component implementing IBackendService; every later
        // startup step goes through it.
        _backendService = backendService.GetComponent(typeof(IBackendService)) as IBackendService;
        // The handler is attached before Connect so it is in place even if the event fires during
        // the call.
        _backendService.onConnected += OnConnected;
        _backendService.Connect();
    }

    /// <summary>
    /// Last step of startup. It clears pending notifications and initializes characters before the
    /// session records, which read character stamina and levels. It marks the app initialized,
    /// stores the first-run time only once, then shows the intro until intro_viewed is set and the
    /// main menu otherwise.
    /// </summary>
    void InitializeData()
    {
        Notification.ClearNotification();

        if (initLoadingLabel != null)
        {
            initLoadingLabel.text = Localization.Get(loadingLabel);
        }

        CharacterManager.Initialize();
        UIController.Instance.CheckAll();

        RecordSessionStart();
        RecordSessionDaily();

        isInitialized = true;

        SecureInt SecureFirstRunTimestamp = SecurePrefs.GetInt("first_run_timestamp", 0);
        if (SecureFirstRunTimestamp <= 0) {
            SecurePrefs.SetInt("first_run_timestamp", (int) DateTimeUtil.CurrentUnix);
        }

        BugFixer.Fix();

        SecureInt SecureIntroViewed = SecurePrefs.GetInt("intro_viewed", 0);
        if (SecureIntroViewed == 0) {
            Intro();
        } else {
            MainMenu();
        }
   }

    /// <summary>
    /// Runs InitializeData whatever the status value is.
    /// </summary>
    void OnFentazaInitComplete(bool status) {
        InitializeData();
    }

    /// <summary>
    /// The SDK init handler is attached before the SDK object is spawned, so its completion event
    /// reaches InitializeData.
    /// </summary>
    void OnSyncComplete()
    {
        MissionManager.Instance.InitMission();
        if (tutorialManager != null) {
            tutorialManager.Spawn();
        }

        Fentaza.Framework.FentazaSDK.onInitCompleteEvent += OnFentazaInitComplete;
        fentazaSDK.Spawn();

        Notification.Initialize();
        Ads.Initialize();
        RewardManager.InitializeReward();

        initLoadingBar.value = connectingPart + updatingPart + syncPart;
    }

    void OnDataFileLoading(float progress)
    {
        initLoadingBar.value = connectingPart + progress * updatingPart;
    }

    /// <summary>
    /// isSuccess is not checked; player data is loaded and the sync starts either way.
    /// </summary>
    void OnDataFileReceived(bool isSuccess)
    {
        PlayerDataManager.Instance.Load();
        initLoadingBar.value = connectingPart + updatingPart;
        initLoadingLabel.text = Localization.Get(syncLabel);
        _backendService.SyncAll(OnSyncComplete);
    }

    void OnConnected()
    {
        initLoadingBar.value = connectingPart;
        initLoadingLabel.text = Localization.Get(updatingLabel);
        // Detaching here means a later onConnected does not start the download chain a second
        // time.
        _backendService.onConnected -= OnConnected;
        _backendService.GetFile("base_data.db", OnDataFileLoading, OnDataFileReceived);
    }

    /// <summary>
    /// Resuming opens a session and clears notifications. Pausing saves prefs first, then closes
    /// the session and schedules reminders.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (!isInitialized) {
            return;
        }

        if (!isPause)
        {
            RecordSessionStart();
            RecordSessionDaily();
            Notification.ClearNotification();
        }
        else
        {
            SecurePrefs.Save();

            RecordSessionEnd();
            ScheduleNotification();
        }
    }

    void OnApplicationQuit()
    {
        SecurePrefs.Save();

        RecordSessionEnd();
        ScheduleNotification();
    }

    /// <summary>
    /// Plain handlers run first. The returned coroutine waits for the async handlers, and a null
    /// return lets a yielding caller go on after one frame.
    /// </summary>
    Coroutine InvokeOnStartGame()
    {
        if (onStartGame != null) {
            onStartGame();
        }

        if (onStartGameAsync != null) {
            // Calling a multicast Func directly returns only the last handler's enumerator. The
            // invocation list is split here so that every async start handler runs.
            return StartCoroutine(RunAllStartHandlers(onStartGameAsync.GetInvocationList()));
        }

        return null;
    }

    /// <summary>
    /// All handlers start together and are then awaited in turn, so the total wait is about that of
    /// the slowest handler.
    /// </summary>
    private IEnumerator RunAllStartHandlers(Delegate[] handlers)
    {
        List<Coroutine> running = new List<Coroutine>();
        foreach (Delegate handler in handlers) {
            running.Add(StartCoroutine(((Func<IEnumerator>) handler)()));
        }
        foreach (Coroutine co in running) {
            yield return co;
        }
    }

    Coroutine InvokeOnEndGame()
    {
        if (onEndGame != null) {
            onEndGame();
        }

        if (onEndGameAsync != null) {
            return StartCoroutine(onEndGameAsync());
        }

        return null;
    }

    Coroutine InvokeOnSceneChanged(int level)
    {
        if (onSceneChanged != null) {
            onSceneChanged(level);
        }

        if (onSceneChangedAsync != null) {
            return StartCoroutine(onSceneChangedAsync(level));
        }

        return null;
    }

    /// <summary>
    /// Adds each stamina change to the per-session counter; pc and current are not used.
    /// RecordSessionStart hooks this and RecordSessionEnd unhooks it.
    /// </summary>
    void RecordStaminaUse(PlayerCharacter pc, int current, int diff)
    {
        SecureInt recorded = SecurePrefs.GetInt("session_stamina_use", 0);
        recorded += diff;
        SecurePrefs.SetInt("session_stamina_use", recorded);
    }

    /// <summary>
    /// A new analytics session only counts when at least 1800 seconds have passed since the last
    /// end. For example, an end at 1000 and a start at 2900 gives 1900 ≥ 1800. The previous
    /// session's stamina use and total are then reported, the use counter is reset, and the start
    /// is reported with the summed stamina of bought characters. With no stored end time (0), the
    /// gap is the whole Unix time, so the first run counts as a new session.
    /// </summary>
    void RecordSessionStart()
    {
        int currentTimestamp = (int) DateTimeUtil.CurrentUnix;
        SecureInt lastSessionEnd = SecurePrefs.GetInt("last_session_end", 0);

        if ((currentTimestamp - lastSessionEnd) >= 1800) // 30 minute gap
        {
            SecureInt recordedStaminaUse = SecurePrefs.GetInt("session_stamina_use", 0);
            SecureInt totalStamina = SecurePrefs.GetInt("session_stamina_total", 0);
            WelleFen.RecordSessionEnd(recordedStaminaUse, totalStamina);

            int stamina = 0;
            foreach (PlayerCharacter pc in CharacterManager.GetAllCharacters()) {
                if (pc.boughtStatus) {
                    stamina += CharacterManager.GetStamina(pc);
                }
            }
            SecurePrefs.SetInt("session_stamina_use", 0);
            WelleFen.RecordSessionStart(stamina, Notification.NotificationSource);
        }

        // Removing before adding keeps exactly one subscription, even though this runs on every
        // resume.
        CharacterManager.onStaminaUse -= RecordStaminaUse;
        CharacterManager.onStaminaUse += RecordStaminaUse;
    }

    /// <summary>
    /// Reports at most once a day, through the unique_login_timestamp check. Relics fall into
    /// 5-star, 4-star and an "everything else" bucket.
    /// </summary>
    void RecordSessionDaily()
    {
        if (DateTimeUtil.IsUniqueToday("unique_login_timestamp", true))
        { // login today once
            int relic_1_3 = 0;
            int relic_4 = 0;
            int relic_5 = 0;

            foreach (RelicInventorySlot relicSlot in PlayerDataManager.Instance.GetAllRelicSlot())
            {
                if (relicSlot.star == 5) {
                    relic_5 += 1;
                } else if (relicSlot.star == 4) {
                    relic_4 += 1;
                } else {
                    relic_1_3 += 1;
                }
            }

            int OlympusProgress = 0;

            var quests = _backendService.GetEventQuests();
            // Only the first event quest's progress is reported; it stays 0 when there are none.
            if (quests.Count > 0)
            {
                OlympusProgress = _backendService.GetEventProgress(quests[0].id);
            }
            WelleFen.RecordSessionDaily(
                /* Warrior Level */             CharacterManager.GetLevel(CharacterManager.GetCharacter(0)) + 1,
                /* Archer Level */              CharacterManager.GetLevel(CharacterManager.GetCharacter(1)) + 1,
                /* Mage Level */                CharacterManager.GetLevel(CharacterManager.GetCharacter(2)) + 1,
                /* Owned Coin */                Store.coin,
                /* Owned Gem */                 Store.gem,
                /* Online Status */             _backendService.IsConnected);

            // The second report is sent one second later. The relic counts and quest progress are
            // captured now, but the blessing counts are read when the delayed action runs.
            CoroutineHelper.DoAfter(this, 1.0f, () => {
                WelleFen.RecordSessionDailyPost(
                    /* Relic 1-3 Count */           relic_1_3,
                    /* Relic 4 Count */             relic_4,
                    /* Relic 5 Count */             relic_5,
                    /* OlympusProgress */           OlympusProgress,
                    /* Zeus Blessing Flames */      BlessingManager.Instance.zeusCount,
                    /* Poseidon Blessing Flames */  BlessingManager.Instance.poseidonCount,
                    /* Hades Blessing Flames */     BlessingManager.Instance.hadesCount);
            });
        }
    }

    /// <summary>
    /// The stored end time feeds the 30-minute gap check, and the stored stamina total is what the
    /// next new session reports as the previous total.
    /// </summary>
    void RecordSessionEnd()
    {
        SecurePrefs.SetInt("last_session_end", (int) DateTimeUtil.CurrentUnix);
        CharacterManager.onStaminaUse -= RecordStaminaUse;

        int stamina = 0;
        foreach (PlayerCharacter pc in CharacterManager.GetAllCharacters()) {
            if (pc.boughtStatus) {
                stamina += CharacterManager.GetStamina(pc);
            }
        }
        SecurePrefs.SetInt("session_stamina_total", stamina);
    }

    /// <summary>
    /// Clears every pending notification and rebuilds them. Each bought character gets one, keyed
    /// by its id, but only if it is below max stamina and has time left. The wheel uses id 1000 and
    /// the come-back reminder uses id 1001, and the reminder is always scheduled.
    /// </summary>
    void ScheduleNotification()
    {
        // CHARACTER
        Notification.ClearNotification();

        foreach (PlayerCharacter pc in CharacterManager.GetAllCharacters())
        {
            int max = CharacterManager.GetMaxStamina(pc);
            if (pc.boughtStatus && !CharacterManager.HasStamina(pc, max))
            {
                float tl = CharacterManager.GetTimeLeft(pc);
                if (tl > 0)
                {
                    int stamina = CharacterManager.GetStamina(pc);
                    // Time until full is the time to the next point plus 600 seconds for each
                    // further missing point. With max 5, stamina 2 and tl 120, the result is 120 +
                    // (5 - 2 - 1) * 600 = 1320 seconds. Max(0, …) stops the sum going negative
                    // when only one point is missing.
                    float time = tl + Mathf.Max(0, max - stamina - 1) * 600f;

                    Notification.CreateNotification(
                        pc.id,
                        Localization.Get("general.notification.Hooray"),
                        pc.name + Localization.Get("general.notification.FullyRecovered"),
                        time,
                        new Dictionary<string, string>() {
                            {"source", "session_source_<value>_full".Replace("<value>", pc.name.ToLower())}
                        }
                    );
                }
            }
        }

        // WHEEL
        float wheelTl = BlessingManager.Instance.GetDifference();
        if (wheelTl > 0) {
            Notification.CreateNotification(
                1000,
                Localization.Get("general.notification.Hooray"),
                Localization.Get("general.notification.WheelReady"),
                wheelTl,
                new Dictionary<string, string>() {
                    {"source", "session_source_wheel_ready"}
                }
            );
        }

        // AWAY
        Notification.CreateNotification(
            1001,
            Localization.Get("general.notification.WhereAreYou"),
            Localization.Get("general.notification.WarriorsWaiting"),
            reminderDelay,
            new Dictionary<string, string>() {
                {"source", "session_source_come_back"}
            }
        );
    }

    public IBackendService GetBackendService()
    {
        return _backendService;
    }

    public void ChangeState(AppState newState)
    {
        state = newState;
    }

    /// <summary>
    /// Disables every camera without a GameCamera, so only the game camera's view is captured. It
    /// waits for the end of the frame so ReadPixels reads a finished frame, re-enables the same
    /// cameras, and then carries on with the scene load.
    /// </summary>
    IEnumerator GetScreenShot(string sceneName, Func<IEnumerator> callback)
    {
        UIController.Instance.ShowLoading();
        Camera[] allCam = (Camera[]) Camera.allCameras.Clone();
        for (int i = 0; i < allCam.Length; i++) {
            Camera cam = allCam[i];
            if (!cam.GetComponent<GameCamera>()) {
                cam.enabled = false;
            }
        }

        yield return new WaitForEndOfFrame();

        screenShot.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        screenShot.Apply();

        for (int i = 0; i < allCam.Length; i++) {
            Camera cam = allCam[i];
            cam.enabled = true;
        }

        yield return StartCoroutine(ChangeSceneCo(sceneName, callback));
    }

    /// <summary>
    /// The initial loading screen serves only the first scene change; after that it is recycled and
    /// its fields are nulled, so later loads use UIController's loading display. Order: load the
    /// scene, run the callback, raise the scene-changed event, unload unused assets, cache ads,
    /// collect garbage, hide loading.
    /// </summary>
    IEnumerator ChangeSceneCo(string sceneName, Func<IEnumerator> callback)
    {
        if (initLoadingScreen == null) {
            UIController.Instance.ShowLoading();
        }
        else if (initLoadingLabel != null) {
            initLoadingLabel.text = Localization.Get(loadingLabel);
        }

        AsyncOperation loadOp = Application.LoadLevelAsync(sceneName);
        yield return loadOp;

        if (callback != null) {
            yield return StartCoroutine(callback());
        }

        // The coroutine returned for async scene-changed handlers is not awaited, so unloading
        // continues alongside it.
        InvokeOnSceneChanged(Application.loadedLevel);

        if (initLoadingScreen != null) {
            initLoadingScreen.Recycle();
            initLoadingScreen = null;
            initLoadingBar = null;
            initLoadingLabel = null;
        }

        AsyncOperation unloadOp = ResourceManager.UnloadUnusedAssets();
        yield return unloadOp;

        Ads.CacheAds();
        GC.Collect();
        UIController.Instance.HideLoading();
    }

    /// <summary>
    /// Used when no load is needed. It runs the callback, or waits one frame, before hiding the
    /// loading display.
    /// </summary>
    IEnumerator InvokeCallback(Func<IEnumerator> callback)
    {
        if (callback != null) {
            yield return StartCoroutine(callback());
        }
        else {
            yield return null;
        }
        UIController.Instance.HideLoading();
    }

    /// <summary>
    /// Prefs are saved before any switch. Staying in the same scene only runs the callback.
    /// Entering MenuScene from another scene goes through the screenshot capture first. CheckAll
    /// runs right away, before the started coroutine finishes.
    /// </summary>
    public void ChangeScene(string sceneName, Func<IEnumerator> callback)
    {
        SecurePrefs.Save();

        if (Application.loadedLevelName.Equals(sceneName))
        {
            isSceneChanged = false;
            StartCoroutine(InvokeCallback(callback));
        }
        else
        {
            isSceneChanged = true;
            if (!Application.loadedLevelName.Equals("MenuScene") && sceneName.Equals("MenuScene"))
            {
                StartCoroutine(GetScreenShot(sceneName, callback));
            }
            else
            {
                StartCoroutine(ChangeSceneCo(sceneName, callback));
            }
        }

        UIController.Instance.CheckAll();
    }

    public void Back()
    {
        UIController.Instance.Back();
    }

    /// <summary>
    /// Invalid news entries are popped and skipped by recursing until a valid one is shown or
    /// PopNews returns null.
    /// </summary>
    public void ShowNews()
    {
        News news = _backendService.PopNews();
        if (news != null) {
            if (news.isValid) {
                UIController.Instance.ShowNews(news);
            }
            else {
                ShowNews();
            }
        }
    }

    /// <summary>
    /// BGM is paused while the intro object is shown. Its destruction, observed through the added
    /// ObjectNotifier, resumes BGM and opens the main menu.
    /// </summary>
    public void Intro()
    {
        Audio2D.Instance.PauseBGM();

        GameObject element = ResourceManager.Load<GameObject>(intro);
        GameObject go = UIController.Instance.Show(element);

        ObjectNotifier notif = go.AddComponent<ObjectNotifier>();
        notif.onDestroyDelegate += delegate {
            Audio2D.Instance.PlayBGM(0);
            MainMenu();
        };
    }

    /// <summary>
    /// The stage is only regenerated after a real scene change. After titleDelay, the title is
    /// spawned only if none exists and the state is still MainMenu. News is shown only when
    /// moduleToWait is absent or done and no navigation tutorial module has started.
    /// </summary>
    IEnumerator _MainMenu()
    {
        if (isSceneChanged) {
            yield return StageGenerator.GenerateStage(StageManager.latestStage, false);
        }

        StageGenerator.InitializeMovingStage();

        UIController.Instance.ClearStates();
        Audio2D.Instance.PlayBGM(0);

        yield return null;

        CoroutineHelper.DoAfter(this, titleDelay, () => {
            if (_title == null && state == AppState.MainMenu) {
                GameObject title = ResourceManager.Load<GameObject>(this.title);
                _title = title.Spawn();
            }

            bool chosenTab = false;
            for (int i = 0; i < navModules.Length; i++) {
                TutorialModule module = navModules[i];
                if (module.isStarted) {
                    chosenTab = true;
                    break;
                }
            }

            if (moduleToWait == null || moduleToWait.IsDone) {
                if (!chosenTab) {
                    ShowNews();
                }
            }
        });
    }

    public void MainMenu()
    {
        state = AppState.MainMenu;

        MenuState menuState = new MenuState() {
            menuGroup = ResourceManager.Load<MenuGroup>(mainMenuGroup),
            menuName = "MainMenu",
            sceneName = "MainScene",
            appState = AppState.MainMenu,
            callback = _MainMenu
        };

        UIController.Instance.GoTo(menuState);
    }

    IEnumerator _GoToMenu()
    {
        yield return null;
        Audio2D.Instance.PlayBGM(0);
    }

    /// <summary>
    /// isMainChanged is true when the current scene is not MenuScene or the current menu is
    /// GameOverMenu. It is passed to GoTo along with the extra parameters.
    /// </summary>
    public void GoToMenu(string menuName, params object[] parameter)
    {
        state = AppState.Menu;
        targetMenuName = menuName;

        bool isMainChanged = false;
        if (!UIController.Instance.currentState.sceneName.Equals("MenuScene") ||
            UIController.Instance.currentState.menuName.Equals("GameOverMenu")) {
            isMainChanged = true;
        }

        MenuState menuState = new MenuState() {
            menuGroup = ResourceManager.Load<MenuGroup>(detailMenuGroup),
            menuName = targetMenuName,
            sceneName = "MenuScene",
            appState = AppState.Menu,
            callback = _GoToMenu
        };

        UIController.Instance.GoTo(menuState, isMainChanged, parameter);
    }
    
    /// <summary>
    /// The stage is generated only in MainScene. The title's hide animation is triggered and the
    /// FPS average is restarted. GameController.StartGame waits until every start handler,
    /// including the async ones, has finished.
    /// </summary>
    IEnumerator _StartGame()
    {
        UIController.Instance.ShowLoading();

        if (Application.loadedLevelName.Equals("MainScene")) {
            yield return StageGenerator.GenerateStage(true);
        }

        if (_title != null) {
            _title.GetComponent<Animator>().SetTrigger("hide");
        }

        UIController.Instance.ClearStates();
        FPS.ResetAverage();
        FPS.StartAverage();
        yield return InvokeOnStartGame();
        GameController.Instance.StartGame();
    }

    IEnumerator _OptionDialog()
    {
        yield return null;
        SecurePrefs.SetInt("had_chosen_control", 1);
    }

    public void StartGame(string sceneName)
    {
        state = AppState.InGame;

        MenuState menuState = new MenuState() {
            menuGroup = ResourceManager.Load<MenuGroup>(mainMenuGroup),
            menuName = "InGameMenu",
            sceneName = sceneName,
            appState = AppState.InGame,
            callback = _StartGame
        };

        UIController.Instance.GoTo(menuState);
    }

    /// <summary>
    /// Starts in EndlessScene.
    /// </summary>
    public void StartGame()
    {
        StartGame("EndlessScene");
    }

    /// <summary>
    /// Ignored unless the state is InGame. The async end handler's coroutine is not awaited, and
    /// the state is left unchanged here.
    /// </summary>
    public void EndGame()
    {
        if (state == AppState.InGame)
        {
            GameController.Instance.EndGame();
            InvokeOnEndGame();
        }
    }
}
