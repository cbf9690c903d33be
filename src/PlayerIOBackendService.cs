using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PlayerIOClient;
using SyncMovie.Serializer.Storage;
using UnityEngine;

public class PlayerIOBackendService : MonoBehaviour, IBackendService {

	public const string USER_ID_FILE = "UserData1";
	public const string SYNC_TIME_FILE = "UserData2";
	public const string LAST_GIVEN_TIME = "lastGivenTime";
	public const string LAST_GIVEN_REWARD = "lastGivenReward";
	public const string STARTER_PACK_START = "UserData3";
	
	private static readonly string ntpServer = Environment.GetEnvironmentVariable("NTP_SERVER") ?? "pool.ntp.org";
	
	public string gameId;
	public float timeSyncInterval = 300f; // in second
	public float otherSyncInterval = 300f; // in second
	public bool autoSyncOnConnected;
	
	private float _timeSyncInterval;
	private float _otherSyncInterval;
	
	private event Action _onConnected;
	private event Action _onDisconnected;
	
	// extras
	public TutorialModule moduleToWait;
	public int spNewsid;
	public string spNewsImageUrl;
	public string spNewsTitle;
	[TextArea]
	public string spNewsMessage;
	public string spNewsDlg;
	public string spNewsAdd;
	public string spNewsClickAction;
	public string spNewsClickMessage;
	public int spPromoId;
	public Promotion.PromoType spPromoType;
	public int spPromoTargetId;
	public float spPromoValue;
	public int spDuration;
	
	private bool isClaimed = true;
	private string userId;
	private List<EventQuest> eventQuests = new List<EventQuest>();
	private List<Promotion> promotions = new List<Promotion>();
	private List<Dictionary<string, object>> wheelData = new List<Dictionary<string, object>>();
	private Dictionary<int, List<Dictionary<string, object>>> chestTable = new Dictionary<int, List<Dictionary<string, object>>>();
	
	public bool IsConnected {
		get { return _isConnected; }
	}
	
	public DateTime ServerTime {
		get { return _serverTime; }
	}
	
	private bool _isConnected;
	
	private Client _client;
	private NTPClient _ntpClient;
	private SyncTimeObject _syncTime;
	
	private bool isSyncTime;
	private bool isSyncNews;
	private bool isSyncEventQuest;
	private bool isSyncPromotions;
	private bool isSyncWheel;
	private bool isSyncChestTable;
	private bool isSyncEventStages;
	private bool isSyncEventStageDatas;
	private bool isSyncEventProgress;
	private bool isSyncRewards;
	private bool isSyncRemoteData;
	private bool isDailySynced;
	
	private int nextReward;
	
	private Dictionary<int, News> newsList;
	private Queue<News> newsQueue;
	private List<SingleReward> dailyRewardContent;
	private DatabaseObject eventProgress;
	private DatabaseObject dailyRewards;
	
	private DateTime _serverTime;
	
	#region Event
	
	public event Action onConnected {
		add { _onConnected += value; }
		remove { _onConnected -= value; }
	}

	public event Action onDisconnected {
		add { _onDisconnected += value; }
		remove { _onDisconnected -= value; }
	}
	
	#endregion
	
	#region MonoBehaviour
	
	void Awake() {
		DontDestroyOnLoad(this);
		
		_timeSyncInterval = timeSyncInterval;
		_otherSyncInterval = otherSyncInterval;
	}
	
	void Start() {
		if (!moduleToWait.IsDone) {
			moduleToWait.onEnd += OnModuleDone;
		} else {
			AddStarterPackNews();
			AddStarterPackPromotions();
		}
	}
	
	void Update() {
		// update server time
		if (_syncTime == null) {
			_syncTime = Storage.Deserialize<SyncTimeObject>(SYNC_TIME_FILE);
			if (_syncTime == null) {
				_syncTime = new SyncTimeObject() {
					serverTime = DateTimeUtil.unixEpoch,
					syncTimestamp = 0,
					isDirty = false
				};
			}
			_serverTime = _syncTime.serverTime.AddSeconds(DateTimeUtil.CurrentUnix - _syncTime.syncTimestamp);
		} else if (_syncTime.isDirty) {
			_syncTime.isDirty = false;
			Storage.Serialize(_syncTime, SYNC_TIME_FILE);
		}
		
		_serverTime = _serverTime.AddSeconds(Time.unscaledDeltaTime);
		
		bool isSyncAnyway = false;
		
		if (_timeSyncInterval > 0) {
			_timeSyncInterval -= Time.unscaledDeltaTime;
		} else {
			if (_isConnected) {
				SyncTime();
			} else {
				isSyncAnyway = true;
			}

			_timeSyncInterval = timeSyncInterval;
		}
		
		if (_otherSyncInterval > 0) {
			_otherSyncInterval -= Time.unscaledDeltaTime;
		} else {
			if (_isConnected) {
				SyncNews();
				SyncEventQuests();
				SyncPromotions();
				SyncEventStages();
				SyncEventStageDatas();
				SyncEventProgress();
				SyncRewards();
				SyncRemoteData();
				
				isDailySynced = false;
			} else {
				isSyncAnyway = true;
			}

			_otherSyncInterval = otherSyncInterval;
		}
		
		if (isSyncAnyway) {
			AutoConnect(null);
		}
	}
	
	void OnApplicationPause(bool isPaused) {
		// if app resume after being pause for some time, sync data
		if (!isPaused) {
			_syncTime = null;
			SyncTime();
			SyncNews();
			SyncEventQuests();
			SyncPromotions(); 
			SyncEventStages();
			SyncEventStageDatas();
			SyncEventProgress();
			SyncRewards();
			SyncRemoteData();
		}
	}
	
	#endregion
	
	#region PlayerIO
	
	private void OnConnected(Client client) {
		Debug.Log("PlayerIO Connected");
		_isConnected = true;
		_client = client;
		_client.BigDB.Load("remotedata", "server_state", OnServerState, OnServerStateFailed);
	}
	
	private void OnConnectFailed(PlayerIOError error) {
		Debug.Log("PlayerIO Connect Failed");
		Debug.LogError(error.Message);
		
		UIController.Instance.ShowConfirmation(
			Localization.Get("dialog.title.NetworkError"), 
			Localization.Get("dialog.message.ContinueOffline"), 
			_onConnected, 
			Application.Quit
		);
	}
	
	private void OnServerState(DatabaseObject dbo) {
		Debug.Log("PlayerIO Get Server State Successful");
		
		int apkVersion = dbo.GetInt("apk_version");
		int currentVersion = BundleVersion.androidVersionCode;
		
		bool isForceUpgrade = apkVersion > currentVersion;
		string updateStoreURL = "market://details?id=com.fentaza.bravewarrior";
		
		if (isForceUpgrade) {
			UIController.Instance.ShowConfirmation(
				Localization.Get("dialog.title.VersionObsolete"), 
				Localization.Get("dialog.message.ContinueObsolete"), 
				delegate { 
					_isConnected = false;
					_client = null;
					
					if (_onConnected != null) {
						_onConnected();
					}
				}, 
				delegate {
					#if UNITY_IOS || UNITY_ANDROID
					Application.OpenURL(updateStoreURL);
					#endif
				}
			);
		} else {
			if (autoSyncOnConnected) {
				SyncTime();
				SyncNews();
				SyncEventQuests();
				SyncPromotions();
				SyncEventStages();
				SyncEventStageDatas();
				SyncEventProgress();
				SyncRewards();
				SyncRemoteData();
			}
			
			if (_onConnected != null) {
				_onConnected();
			}
		}
	}
	
	private void OnServerStateFailed(PlayerIOError error) {
		Debug.Log("PlayerIO Get Server State Failed");
		Debug.LogError(error.Message);
		
		UIController.Instance.ShowConfirmation(
			Localization.Get("dialog.title.NetworkError"), 
			Localization.Get("dialog.message.ContinueOffline"), 
			_onConnected, 
			Application.Quit
			);
	}
	
	private void OnServerTimeSync(DateTime? serverTime) {
		if (serverTime != null) {
			_serverTime = serverTime.Value;
			
			if (_syncTime == null) {
				_syncTime = new SyncTimeObject() {
					serverTime = _serverTime,
					syncTimestamp = DateTimeUtil.CurrentUnix,
					isDirty = true
				};
			} else {
				_syncTime.serverTime = _serverTime;
				_syncTime.syncTimestamp = DateTimeUtil.CurrentUnix;
				_syncTime.isDirty = true;
			}
		}
		
		isSyncTime = false;
	}
	
	private void QueueNews(News n) {
		if (newsQueue == null) {
			newsQueue = new Queue<News>();
		}
		
		bool isUniqueDaily = DateTimeUtil.IsUniqueToday("marked_news_" + n.id, false);
		
		if (isUniqueDaily) {
			newsQueue.Enqueue(n);
		}
	}
	
	private void AddStarterPackNews() {
		if (newsList == null) {
			newsList = new Dictionary<int, News>();
		}
			
		if (moduleToWait.IsDone) {
			var starterTime = DateTimeUtil.ToUnix(Storage.Deserialize<DateTime>(STARTER_PACK_START));
			var _spNews = new Dictionary<string, object>() {
				{"id", spNewsid}, 
				{"image_url", spNewsImageUrl}, 
				{"title", spNewsTitle}, 
				{"message", spNewsMessage}, 
				{"detail_dialog", spNewsDlg}, 
				{"add_param", spNewsAdd}, 
				{"click_action", spNewsClickAction},
				{"click_message", spNewsClickMessage},
				{"validity_start", starterTime}, 
				{"validity_end", starterTime + spDuration}
			};
			var spNews = new News(_spNews, this);
			
			if (newsList.ContainsKey(spNewsid)) {
				newsList[spNews.id] = spNews;
			} else {
				newsList.Add(spNews.id, spNews);
				QueueNews(spNews);
			}
		}
	}
	
	private IEnumerator OnNewsSyncCo(DatabaseObject[] dbos) {
		for (int i = 0; i < dbos.Length; ++i) {
			DatabaseObject dbo = dbos[i];
			Dictionary<string, object> dict = new Dictionary<string, object>();

			foreach (var kvp in dbo) {
				dict.Add(kvp.Key, kvp.Value);
				yield return null;
			}
			
			News news = new News(dict, this);
			
			if (newsList.ContainsKey(news.id)) {
				newsList[news.id] = news;
			} else {
				newsList.Add(news.id, news);
				QueueNews(news);
			}
		}
		
		AddStarterPackNews();
		
		isSyncNews = false;
	}

	private void OnNewsSync(DatabaseObject[] dbos) {
		if (newsList == null) {
			newsList = new Dictionary<int, News>();
		}
		
		StartCoroutine(OnNewsSyncCo(dbos));
	}
	
	private void OnEventQuestsSyncCo(DatabaseObject[] dbos) {
		for (int i = 0; i < dbos.Length; ++i) {
			DatabaseObject dbo = dbos[i];
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			foreach (var kvp in dbo) {
				dict.Add(kvp.Key, kvp.Value);
			}
			
			EventQuest evq = new EventQuest(dict, this);
			eventQuests.Add(evq);
		}

		isSyncEventQuest = false;
	}
	
	private void OnEventQuestsSync(DatabaseObject[] dbos) {
		eventQuests.Clear();
		OnEventQuestsSyncCo(dbos);
	}
	
	private void AddStarterPackPromotions() {
		if (moduleToWait.IsDone) {
			bool hasStarterPack = false;
			
			foreach (var pro in promotions) {
				if (pro.id == spPromoId) {
					hasStarterPack = true;
					break;
				}
			}
			
			if (!hasStarterPack) {
				var starterTime = DateTimeUtil.ToUnix(Storage.Deserialize<DateTime>(STARTER_PACK_START));
				var _spPromo = new Dictionary<string, object>() {
					{"id", spPromoId}, 
					{"promotion_type", spPromoType}, 
					{"target_id", spPromoTargetId}, 
					{"value", spPromoValue}, 
					{"validity_start", starterTime}, 
					{"validity_end", starterTime + spDuration}
				};
				var spPromo = new Promotion(_spPromo, this);
				promotions.Add(spPromo);
			}
		}
	}
	
	private void OnPromotionsSyncCo(DatabaseObject[] dbos) {
		for (int i = 0; i < dbos.Length; ++i) {
			DatabaseObject dbo = dbos[i];
			Dictionary<string, object> dict = new Dictionary<string, object>();
			
			foreach (var kvp in dbo) {
				dict.Add(kvp.Key, kvp.Value);
			}
			
			Promotion pro = new Promotion(dict, this);
			promotions.Add(pro);
		}

		AddStarterPackPromotions();
		
		isSyncPromotions = false;
	}
	
	private void OnPromotionsSync(DatabaseObject[] dbos) {
		promotions.Clear();
		OnPromotionsSyncCo(dbos);
	}
	
	private void OnWheelSyncCo(DatabaseObject[] dbos) {
		for (int i = 0; i < dbos.Length; ++i) {
			DatabaseObject dbo = dbos[i];
			Dictionary<string, object> dict = new Dictionary<string, object>();

			foreach (var kvp in dbo) {
				dict.Add(kvp.Key, kvp.Value);
			}
			wheelData.Add(dict);
		}

		isSyncWheel = false;
	}
	
	private void OnWheelSync(DatabaseObject[] dbos) {
		wheelData.Clear();
		OnWheelSyncCo(dbos);
	}
	
	private void OnChestTableSyncCo(DatabaseObject[] dbos) {
		for (int i = 0; i < dbos.Length; ++i) {
			DatabaseObject dbo = dbos[i];
			Dictionary<string, object> dict = new Dictionary<string, object>();

			foreach (var kvp in dbo) {
				dict.Add(kvp.Key, kvp.Value);
			}
			
			int chestId = Convert.ToInt32(dict["chest_id"]);
			if (chestTable.ContainsKey(chestId)) {
				chestTable[chestId].Add(dict);
			} else {
				var list = new List<Dictionary<string, object>>();
				list.Add(dict);
				chestTable.Add(chestId, list);
			}
		}

		isSyncChestTable = false;
	}
	
	private void OnChestTableSync(DatabaseObject[] dbos) {
		chestTable.Clear();
		OnChestTableSyncCo(dbos);
	}

	private IEnumerator OnEventStagesSyncCo(DatabaseObject[] dbos) {
		while (!SQLite.isConnected) {
			yield return null;
		}
		SQLite.ExecuteQuery("DELETE FROM stage WHERE world_id >= 999", false);
		for (int i = 0, length = dbos.Length; i < length; ++i) {
			StringBuilder keySb = new StringBuilder();
			StringBuilder valueSb = new StringBuilder();
			List<object> parameters = new List<object>();

			foreach (KeyValuePair<string, object> kvp in dbos[i]) {
				if (keySb.Length > 0) {
					keySb.Append(", ");
				}
				keySb.Append("\"").Append(kvp.Key.Replace("\"", "\"\"")).Append("\"");
				if (valueSb.Length > 0) {
					valueSb.Append(", ");
				}
				valueSb.Append("?");
				parameters.Add(kvp.Value);
			}

			SQLite.ExecuteQuery("INSERT INTO stage (" + keySb.ToString() + ") VALUES (" + valueSb.ToString() + ")", 
				false, parameters.ToArray());
		}

		StageManager.RefreshStageCache();
		isSyncEventStages = false;
	}

	private void OnEventStagesSync(DatabaseObject[] dbos) {
		StartCoroutine(OnEventStagesSyncCo(dbos));
	}
	
	private IEnumerator OnEventStageDatasSyncCo(DatabaseObject[] dbos) {
		while (!SQLite.isConnected) {
			yield return null;
		}
		SQLite.ExecuteQuery("DELETE FROM stage_data WHERE world_id >= 999", false);
		for (int i = 0, length = dbos.Length; i < length; ++i) {
			StringBuilder keySb = new StringBuilder();
			StringBuilder valueSb = new StringBuilder();
			List<object> parameters = new List<object>();

			foreach (KeyValuePair<string, object> kvp in dbos[i]) {
				if (keySb.Length > 0) {
					keySb.Append(", ");
				}
				keySb.Append("\"").Append(kvp.Key.Replace("\"", "\"\"")).Append("\"");
				if (valueSb.Length > 0) {
					valueSb.Append(", ");
				}
				valueSb.Append("?");
				parameters.Add(kvp.Value);
			}
			
			SQLite.ExecuteQuery("INSERT INTO stage_data (" + keySb.ToString() + ") VALUES (" + valueSb.ToString() + ")", 
				false, parameters.ToArray());
		}

		StageManager.RefreshStageDataCache();
		isSyncEventStageDatas = false;
	}
	
	private void OnEventStageDatasSync(DatabaseObject[] dbos) {
		StartCoroutine(OnEventStageDatasSyncCo(dbos));
	}

	private void OnEventProgressSync(DatabaseObject dbo) {
		this.eventProgress = dbo;

		isSyncEventProgress = false;
	}
	
	private void OnRewardsSync(DatabaseObject[] dbos) {
		if (dailyRewardContent == null) {
			dailyRewardContent = new List<SingleReward>();
		}
		dailyRewardContent.Clear();

		for (int i = 0, length = dbos.Length; i < length; ++i) {
			dailyRewardContent.Add(new SingleReward() {
				id = dbos[i].GetString("id"), 
				amount = dbos[i].GetInt("amount")
			});
		}

		isSyncRewards = false;
	}
	
	private void OnCharacterSync(DatabaseObject dbo) {
		foreach (var kvp in dbo) {
			int characterId = Convert.ToInt32(kvp.Key);
			bool isEnabled = Convert.ToBoolean(kvp.Value);
			
			CharacterManager.SetRemoteStatus(characterId, isEnabled);
		}

		isSyncRemoteData = false;
	}
	
	#endregion
	
	private void OnModuleDone() {
		moduleToWait.onEnd -= OnModuleDone;
		// set starter time
		Storage.Serialize(ServerTime, STARTER_PACK_START);
		
		AddStarterPackNews();
		AddStarterPackPromotions();
	}
	
	private string GetUserId() {
		string userId = Storage.Deserialize<string>(USER_ID_FILE);
		
		if (userId == null) {
			userId = SystemInfo.deviceUniqueIdentifier + UnityEngine.Random.Range(0, 1000).ToString("000");
			Storage.Serialize(userId, USER_ID_FILE);
		}
		
		return userId;
	}
	
	private string GetAuth() {
		return PlayerIO.CalcAuth256(userId, "AUTH_SHARED_SECRET_PLACEHOLDER");
	}
	
	private void AutoConnect(Callback<PlayerIOError> failCallback) {
		Debug.Log("PlayerIO Connecting");
		
		userId = GetUserId();
		string auth = GetAuth();
		
		PlayerIO.Authenticate(gameId, "public", new Dictionary<string, string>() { {"userId", userId}, {"auth", auth}}, null, OnConnected, failCallback);
	}
	
	public void Connect() {
		AutoConnect(OnConnectFailed);
	}
	
	public void Disconnect() {
		_isConnected = false;
		
		if (_onDisconnected != null) {
			_onDisconnected();
		}
	}
	
	private void GetServerTime(Action<DateTime?> onServerTime) {
		if (_ntpClient == null) {
			_ntpClient = NTPClient.GetTime(ntpServer, onServerTime);
		} else {
			_ntpClient.GetTime(onServerTime);
		}
	}
	
	public void SyncTime() {
		GetServerTime(OnServerTimeSync);
	}
	
	private IEnumerator GetFileCo(string path, Action<float> onProgress, Action<bool> onComplete) {
		if (_client != null) {
			var gameFSPath = "/" + path;
			var url = _client.GameFS.GetUrl(gameFSPath);
			WWW www = new WWW(url);

			while (!www.isDone) {
				if (onProgress != null) {
					onProgress(www.progress);
				}
				yield return null;
			}
			
			if (onProgress != null) {
				onProgress(www.progress);
			}
			
			Storage.Write(path, www.bytes);

			if (onComplete != null) {
				onComplete(www.progress >= 1);
			}
		} else {
			if (onComplete != null) {
				onComplete(false);
			}
		}
	}
	
	private IEnumerator DummyGetFile(string path, Action<float> onProgress, Action<bool> onComplete) {
		yield return null;
		
		float deltaTime = 0.2f;
		float progress = 0f;
		
		while (progress <= 1f) {
			if (onProgress != null) {
				onProgress(progress);
			}
			
			progress += 0.2f;
			yield return new WaitForSeconds(deltaTime);
		}
		
		string fullPath = Storage.BuildPath(Application.persistentDataPath, path);
		
		if (Storage.Exists(fullPath)) {
			Storage.Delete(path);
		}
		
		byte[] bytes = Storage.ReadFromStreamingAssets(path);
		
		if (bytes != null) {
			Storage.WriteTo(bytes, path);
		}
		
		if (onComplete != null) {
			onComplete(true);
		}
	}
	
	public void GetFile(string path, Action<float> onProgress, Action<bool> onComplete) {
		StartCoroutine(DummyGetFile(path, onProgress, onComplete));
	}
	
	public void SyncNews() {
		if (_client != null) {
			_client.BigDB.LoadRange("news", "valid", null, null, double.MaxValue, 100, OnNewsSync, delegate {
				isSyncNews = false;
			});
			isSyncNews = true;
		}
	}
	
	public IEnumerable<News> GetNews() {
		return newsList != null ? newsList.Values : null;
	}

	public News PopNews() {
		return newsQueue != null && newsQueue.Count > 0 ? newsQueue.Dequeue() : null;
	}

	public void MarkNews(News n) {
		DateTimeUtil.IsUniqueToday("marked_news_" + n.id, true);
	}
	
	public void SyncEventQuests() {
		if (_client != null) {
			_client.BigDB.LoadRange("eventquest", "valid", null, null, double.MaxValue, 100, OnEventQuestsSync, delegate {
				isSyncEventQuest = false;
			});
			isSyncEventQuest = true;
		}
	}
	
	public List<EventQuest> GetEventQuests() {
		return eventQuests;
	}
	
	public void SyncPromotions() {
		if (_client != null) {
			_client.BigDB.LoadRange("promotions", "valid", null, null, double.MaxValue, 100, OnPromotionsSync, delegate {
				isSyncPromotions = false;
			});
			isSyncPromotions = true;
			
			_client.BigDB.LoadRange("fortunewheel", "valid", null, null, double.MaxValue, 100, OnWheelSync, delegate {
				isSyncWheel = false;
			});
			isSyncWheel = true;
			
			_client.BigDB.LoadRange("chesttable", "valid", null, null, double.MaxValue, 1000, OnChestTableSync, delegate {
				isSyncChestTable = false;
			});
			isSyncChestTable = true;
		}
	}
	
	public List<Promotion> GetPromotions() {
		return promotions;
	}
	
	public List<Dictionary<string, object>> GetWheelData() {
		return wheelData;
	}
	
	public List<Dictionary<string, object>> GetChestTable(int chestId) {
		List<Dictionary<string, object>> resultList = null;
		chestTable.TryGetValue(chestId, out resultList);
		return resultList;
	}

	public void SyncEventStages() {
		if (_client != null) {
			_client.BigDB.LoadRange("eventstage", "valid", null, null, double.MaxValue, 100, OnEventStagesSync, delegate {
				isSyncEventStages = false;
			});
			isSyncEventStages = true;
		}
	}

	public void SyncEventStageDatas() {
		if (_client != null) {
			_client.BigDB.LoadRange("eventstagedata", "valid", null, null, double.MaxValue, 100, OnEventStageDatasSync, delegate {
				isSyncEventStageDatas = false;
			});
			isSyncEventStageDatas = true;
		}
	}

	public void SyncEventProgress() {
		if (_client != null) {
			_client.BigDB.LoadOrCreate("eventprogress", userId, OnEventProgressSync, delegate {
				isSyncEventProgress = false;
			});
			isSyncEventProgress = true;
		}
	}
	
	public int GetEventProgress(int eventId) {
		if (eventProgress == null) {
			return 0;
		}
		
		return eventProgress.GetInt(eventId.ToString(), 0);
	}
	
	private IEnumerator SaveEventProgressCo(int eventId, int addProgress, Action<int, int, int[]> onComplete) {
		yield return null;

		if (eventProgress == null) {
			SyncEventProgress();

			while (isSyncEventProgress) {
				yield return null;
			}
		}
	
		var oldProgress = GetEventProgress(eventId);
		var newProgress = oldProgress + addProgress;
		
		if (eventProgress != null) {
			eventProgress.Set(eventId.ToString(), newProgress);
			eventProgress.Save(delegate {
				EventQuest evq = null;
				
				foreach (var quest in eventQuests) {
					if (quest.id == eventId) {
						evq = quest;
						break;
					}
				}
				
				List<int> indexList = new List<int>();
				
				// check if reach goal
				for (int i = 0, length = evq.goals.Length; i < length; i++) {
					if (oldProgress < evq.goals[i] && newProgress >= evq.goals[i]) {
						indexList.Add(i);
					}
				}

				onComplete(oldProgress, newProgress, indexList.ToArray());
			}, delegate(PlayerIOError error) {
				onComplete(0, 0, new int[0]);
			});
		} else {
			onComplete(0, 0, new int[0]);
		}
	}

	public void SaveEventProgress(int eventId, int addProgress, Action<int, int, int[]> onComplete) {
		if (_client == null) {
			onComplete(0, 0, new int[0]);
		} else {
			StartCoroutine(SaveEventProgressCo(eventId, addProgress, onComplete));
		}
	}
	
	public void SyncRewards() {
		if (_client != null) {
			_client.BigDB.LoadRange("dailyrewardcontent", "all", null, null, int.MaxValue, 7, OnRewardsSync, delegate {
				isSyncRewards = false;
			});
			isSyncRewards = true;
		}
	}
	
	public void SyncRemoteData() {
		if (_client != null) {
			_client.BigDB.Load("remotedata", "character_status", OnCharacterSync, delegate {
				isSyncRemoteData = false;
			});
			isSyncRemoteData = true;
		}
	}
	
	private IEnumerator SyncAllCo(Action onComplete) {
		yield return null;
		
		SyncTime();

		while (isSyncTime) {
			yield return null;
		}

		SyncNews();

		while (isSyncNews) {
			yield return null;
		}

		SyncEventQuests();

		while (isSyncEventQuest) {
			yield return null;
		}

		SyncPromotions();

		while (isSyncPromotions || isSyncWheel || isSyncChestTable) {
			yield return null;
		}
		
		SyncEventStages();

		while (isSyncEventStages) {
			yield return null;
		}
		
		SyncEventStageDatas();

		while (isSyncEventStageDatas) {
			yield return null;
		}
		
		SyncEventProgress();

		while (isSyncEventProgress) {
			yield return null;
		}
		
		SyncRewards();

		while (isSyncRewards) {
			yield return null;
		}
		
		SyncRemoteData();

		while (isSyncRemoteData) {
			yield return null;
		}
		
		if (onComplete != null) {
			onComplete();
		}
	}
	
	public void SyncAll(Action onComplete) {
		StartCoroutine(SyncAllCo(onComplete));
	}
	
	public List<SingleReward> GetDailyRewards() {
		return dailyRewardContent;
	}
	
	private void GetDailyRewardsObject(Action onComplete) {
		if (_client != null) {
			_client.BigDB.LoadOrCreate("dailyrewards", userId, delegate(DatabaseObject value) {
				dailyRewards = value;
				onComplete();
			}, delegate(PlayerIOError error) {
				onComplete();
			});
		} else {
			onComplete();
		}
	}

	private IEnumerator CheckDailyRewardsCo(Action<int, bool> onComplete) {
		if (isDailySynced) {
			if (onComplete != null) {
				onComplete(nextReward, isClaimed);
			}
			
			yield break;
		}
		
		DateTime? serverTime = null;
		bool isDone = false;
		
		GetServerTime(delegate(DateTime? utcTime) {
			serverTime = utcTime;
			isDone = true;
		});

		while (!isDone) {
			yield return null;
		}
		
		if (serverTime != null) {
			if (dailyRewards == null) {
				isDone = false;
				GetDailyRewardsObject(delegate {
					isDone = true;
				});
				
				while (!isDone) {
					yield return null;
				}
				
				if (dailyRewards == null) {
					if (onComplete != null) {
						onComplete(0, true);
					}
					yield break;
				}
			}
			
			var lastGivenTime = dailyRewards.GetDateTime(LAST_GIVEN_TIME, DateTimeUtil.unixEpoch).Date;
			var interval = serverTime.Value.Date - lastGivenTime;
			
			var lastReward = dailyRewards.GetInt(LAST_GIVEN_REWARD, 0);
			
			if (interval.Days > 1 || (interval.Days > 0 && lastReward >= 7)) {
				nextReward = 1;
				isClaimed = false;
			} else if (interval.Days > 0) {
				nextReward = lastReward < 7 ? lastReward + 1 : 1;
				isClaimed = false;
			} else {
				nextReward = lastReward;
				isClaimed = true;
			}

			isDailySynced = true;
			
			if (onComplete != null) {
				onComplete(nextReward, isClaimed);
			}
		} else {
			if (onComplete != null) {
				onComplete(0, true);
			}
		}
		
		Debug.Log("Daily Rewards Checked");
	}
	
	public void CheckDailyRewards(Action<int, bool> onComplete) {
		Debug.Log("Checking Daily Rewards");
		StartCoroutine(CheckDailyRewardsCo(onComplete));
	}
	
	private IEnumerator ConfirmDailyRewardsCo(Action onComplete) {
		yield return null;

		int? nextReward = null;

		CheckDailyRewards(delegate(int r, bool isClaimed) {
			nextReward = r;
		});

		while (nextReward == null) {
			yield return null;
		}
		
		if (nextReward > 0) {
			bool isDone = false;

			GetServerTime(delegate(DateTime? utcTime) {
				// With no server time the claim can't be dated: it stays unconfirmed.
				if (utcTime == null) {
					return;
				}
				dailyRewards.Set(LAST_GIVEN_TIME, utcTime.Value.Date);
				isDone = true;
			});
			
			while (!isDone) {
				yield return null;
			}
			
			dailyRewards.Set(LAST_GIVEN_REWARD, nextReward.Value);
			dailyRewards.Save(delegate {
				isClaimed = true;

				if (onComplete != null) {
					onComplete();
				}
			});
		}
		
		Debug.Log("Daily Rewards Confirmed");
	}
	
	public void ConfirmDailyRewards(Action onComplete) {
		Debug.Log("Confirming Daily Rewards");
		StartCoroutine(ConfirmDailyRewardsCo(onComplete));
	}
	
	[Serializable]
	private class SyncTimeObject {
		public DateTime serverTime;
		public double syncTimestamp;
		public bool isDirty;
	}
}
