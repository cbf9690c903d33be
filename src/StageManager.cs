/*
 * Loads worlds, stages and per-stage data from SQLite into static dictionaries, and answers
 * lookups, unlock checks and stage starts from them. Each cache property rebuilds itself on a read
 * that finds it null or empty. The Refresh methods null a cache so the next read reloads it, and
 * InitializeCo fills the same caches in the background, one row per frame. Loading stages also
 * picks latestStage, which UnlockNext advances, and Play spends stamina before starting the game
 * scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;

public static class StageManager{

	/// <summary>
	/// Raised by Play and PlayDelayed after the stamina message, when the character cannot pay the
	/// stage cost.
	/// </summary>
	public static event System.Action onNotEnoughStamina;

	static Dictionary<int, World> _cachedWorlds;
	/// <summary>
	/// Stages grouped by world id, then by stage id.
	/// </summary>
	static Dictionary<int, Dictionary<int, Stage>> _cachedStages;
	static Dictionary<int, StageData> _cachedStageDatas;
	/// <summary>
	/// Not cleared by the Refresh methods, so a reloaded stage cache only replaces it with a higher
	/// unlocked Normal stage.
	/// </summary>
	static Stage _latestStage;

	static Dictionary<int, World> cachedWorlds
	{
		get
		{
			// A cache is rebuilt whenever it is null or empty, so a table with no rows is queried
			// again on every read.
			if(_cachedWorlds == null || _cachedWorlds.Count == 0)
			{
				_cachedWorlds = new Dictionary<int, World>();
				var worlds = SQLite.ExecuteQuery("SELECT * FROM world");
				foreach(var world in worlds)
				{
					World wd = new World(world);
					// Add throws if two rows share a world id.
					_cachedWorlds.Add(wd.id, wd);
				}
			}
			
			return _cachedWorlds;
		}
	}

	static Dictionary<int, Dictionary<int, Stage>> cachedStages
	{
		get
		{
			if(_cachedStages == null || _cachedStages.Count == 0)
			{
				_cachedStages = new Dictionary<int, Dictionary<int, Stage>>();
				var stages = SQLite.ExecuteQuery("SELECT * FROM stage");
				foreach(var stage in stages)
				{
					Stage sd = new Stage(stage);
					// Later rows with the same world and stage id replace earlier ones.
					if(!_cachedStages.ContainsKey(sd.worldId))
						_cachedStages[sd.worldId] = new Dictionary<int, Stage>();
					if(_cachedStages[sd.worldId].ContainsKey(sd.id))
						_cachedStages[sd.worldId][sd.id] = sd;
					else
						_cachedStages[sd.worldId].Add(sd.id, sd);

					// The first row loaded becomes the latest stage if none is set. After that, an
					// unlocked Normal stage with a higher id replaces it, e.g. unlocked Normal ids
					// 3 and 7 leave 7. The stage is added before this check, so reading
					// latestStage here sees a non-empty cache and does not reload it.
					if(latestStage == null || (sd.IsUnlocked() && sd.id > latestStage.id && sd.type == StageType.Normal))
					{
						latestStage = sd;
					}
				}
			}
			
			return _cachedStages;
		}
	}

	static Dictionary<int, StageData> cachedStageDatas
	{
		get
		{
			if(_cachedStageDatas == null || _cachedStageDatas.Count == 0)
			{
				_cachedStageDatas = new Dictionary<int, StageData>();
				var stageDatas = SQLite.ExecuteQuery("SELECT * FROM stage_data");
				foreach(var stageData in stageDatas)
				{
					StageData sd = new StageData(stageData);
					if(_cachedStageDatas.ContainsKey(sd.id))
						_cachedStageDatas[sd.id] = sd;
					else
						_cachedStageDatas.Add(sd.id, sd);
				}
			}
			return _cachedStageDatas;
		}
	}

	public static void RefreshWorldCache()
	{
		_cachedWorlds = null;
	}

	public static void RefreshStageCache()
	{
		_cachedStages = null;
	}

	public static void RefreshStageDataCache()
	{
		_cachedStageDatas = null;
	}

	public static void RefreshAllCache()
	{
		_cachedWorlds = null;
		_cachedStages = null;
		_cachedStageDatas = null;
	}
	
	public static Stage playedStage{ private set; get; }

	public static Stage latestStage{
		get{
			// Reading cachedStages loads the stages if needed, and that load is what sets
			// _latestStage.
			if(cachedStages == null){
			}
			return _latestStage;
		}
		private set{
			_latestStage = value;
		}
	}

	/// <summary>
	/// Yields after each row so loading spreads over frames.
	/// </summary>
	static IEnumerator InitializeCo(){
		List<Dictionary<string, object>> result = null;
		yield return null;
		if(_cachedWorlds == null || _cachedWorlds.Count == 0)
		{
			result = null;
			// The empty dictionary is assigned before the query. A synchronous read during the
			// wait sees Count 0 and loads the table itself; the indexer below then overwrites ids
			// already there rather than throwing.
			_cachedWorlds = new Dictionary<int, World>();
			SQLite.ExecuteQueryAsync("SELECT * FROM world", true, obj => {
				result = obj;
			});
			// The callback sets result, and an empty list is not null, so the wait ends on any
			// answer.
			while(result == null)
			{
				yield return null;
			}
			foreach(var world in result)
			{
				World wd = new World(world);
				_cachedWorlds[wd.id] = wd;
				yield return null;
			}
		}

		if(_cachedStages == null || _cachedStages.Count == 0)
		{
			result = null;
			_cachedStages = new Dictionary<int, Dictionary<int, Stage>>();
			SQLite.ExecuteQueryAsync("SELECT * FROM stage", true, obj => {
				result = obj;
			});
			while(result == null)
			{
				yield return null;
			}
			foreach(var stage in result)
			{
				Stage sd = new Stage(stage);
				if(!_cachedStages.ContainsKey(sd.worldId))
					_cachedStages[sd.worldId] = new Dictionary<int, Stage>();
				if(_cachedStages[sd.worldId].ContainsKey(sd.id))
					_cachedStages[sd.worldId][sd.id] = sd;
				else
					_cachedStages[sd.worldId].Add(sd.id, sd);

				if(latestStage == null || (sd.IsUnlocked() && sd.id > latestStage.id && sd.type == StageType.Normal))
				{
					latestStage = sd;
				}

				yield return null;
			}
		}

		if(_cachedStageDatas == null || _cachedStageDatas.Count == 0)
		{
			result = null;
			_cachedStageDatas = new Dictionary<int, StageData>();
			SQLite.ExecuteQueryAsync("SELECT * FROM stage_data", true, obj => {
				result = obj;
			});
			while(result == null)
			{
				yield return null;
			}
			foreach(var stageData in result)
			{
				StageData sd = new StageData(stageData);
				if(_cachedStageDatas.ContainsKey(sd.id))
					_cachedStageDatas[sd.id] = sd;
				else
					_cachedStageDatas.Add(sd.id, sd);
				yield return null;
			}
		}
	}

	public static Coroutine Initialize(){
		return Coroutiner.StartCoroutineDelegate(InitializeCo());
	}

	public static Dictionary<int, World> GetAllWorld(){
		return cachedWorlds;
	}

	public static World GetWorld(int id){
		World world;
		cachedWorlds.TryGetValue(id, out world);
		return world;
	}

	public static Dictionary<int, Stage> GetStages(int worldId){
		// World 999 is built from the backend news instead of from the stage table. A news entry
		// whose splitAction has two parts with "stage" first, e.g. "stage" and "12", adds stage 12
		// of world 999, in news order.
		if(worldId == 999)
		{
			Dictionary<int, Stage> worldStages;
			cachedStages.TryGetValue(worldId, out worldStages);

			Dictionary<int, Stage> result = new Dictionary<int, Stage>();

			IBackendService backendService = ApplicationController.Instance.GetBackendService();
			IEnumerable<News> newsList = backendService.GetNews();

			if(newsList != null)
			{
				foreach(News news in newsList)
				{
					if(news.isValid && news.splitAction.Length == 2 && news.splitAction[0].Equals("stage"))
					{
						int stageId = Convert.ToInt32(news.splitAction[1]);
						// Throws if the id is not numeric or appears in two news entries; ids
						// missing from world 999 are skipped.
						Stage newsStage;
						if(worldStages != null && worldStages.TryGetValue(stageId, out newsStage))
							result.Add(stageId, newsStage);
					}
				}
			}

			return result;
		}
		else
		{
			// Null when the world has no stages.
			Dictionary<int, Stage> stages;
			cachedStages.TryGetValue(worldId, out stages);
			return stages;
		}
	}

	public static Stage GetStage(int worldId, int stageId){
		if(cachedStages.ContainsKey(worldId))
		{
			Stage stage;
			cachedStages[worldId].TryGetValue(stageId, out stage);
			return stage;
		}
		return null; 	
	}

	/// <summary>
	/// Searches every world in dictionary order and returns the first stage with that id.
	/// </summary>
	public static Stage GetStage(int stageId){
		foreach(Dictionary<int, Stage> stages in cachedStages.Values)
		{
			Stage stage;
			if(stages.TryGetValue(stageId, out stage))
				return stage;
		}
		return null; 	
	}

	public static bool IsUnlocked(int stageId){
		// Negative ids are locked and id 0 is always unlocked; the player data decides for all
		// others.
		return stageId >= 0 && (stageId == 0 || PlayerDataManager.Instance.IsStageUnlocked(stageId));
	}

	public static Dictionary<int, Stage> GetStages(this World world){
		return GetStages(world.id);
	}

	public static Stage GetStage(this World world, int stageId){
		return GetStage(world.id, stageId);
	}

	public static bool IsUnlocked(this World world){
		// Event worlds are always open; other worlds open once any of their stages is unlocked.
		if(world.type == StageType.Event)
		{
			return true;
		}

		var stages = GetStages(world);
		if(stages != null){
			foreach(var stage in stages.Values){
				if(StageManager.IsUnlocked(stage)){
					return true;
				}
			}
		}
		return false;
	}

	public static int GetTotalStages(this World world){
		var stages = GetStages(world);
		return stages != null ? stages.Count : 0;
	}

	/// <summary>
	/// Counts stages that pass IsUnlocked, not stages that were cleared.
	/// </summary>
	public static int GetTotalCompletedStages(this World world){
		int completed = 0;
		var stages = GetStages(world);
		if(stages != null && stages.Count > 0){
			foreach(var stage in stages.Values){
				if(StageManager.IsUnlocked(stage)){
					completed++;
				}
			}
		}
		return completed;
	}

	public static World GetWorld(this Stage stage){
		return GetWorld(stage.worldId);
	}

	public static StageData GetStageData(this Stage stage){
		StageData stageData;

		cachedStageDatas.TryGetValue(stage.id, out stageData);
		
    	return stageData;
	}

	public static bool IsUnlocked(this Stage stage){
		// Event stages count as unlocked whatever the player data says.
		return IsUnlocked(stage.id) || stage.type == StageType.Event;
	}

	public static void UnlockNext(this Stage stage){
		// Found before the unlocks: a stage cache reloaded after them (a sync refreshes it) would
		// already count the next stage as the latest.
		Stage nextStage = GetNextStage(stage);
		// Autosave is off during the loop, so all branch unlocks are written by the one
		// SavePlayerData call.
		PlayerDataManager.Instance.autoSave = false;
		foreach(var branch in stage.branches){
			// Branches below -1 are skipped. Each unlocked branch also releases its UI lock, named
			// with the branch id as two digits, e.g. 5 gives "lock_stage_05".
			if(branch >= -1){
				PlayerDataManager.Instance.UnlockStage(branch);
				UILock.Unlock("lock_stage_" + branch.ToString("00"));
			}
		}
		PlayerDataManager.Instance.SavePlayerData();
		PlayerDataManager.Instance.autoSave = true;

		// latestStage only moves forward: the next stage must have a higher id, and its world's UI
		// lock is released with it.
		if(	nextStage != null 
			&& nextStage.id > latestStage.id){
			UILock.Unlock("lock_world_" + nextStage.worldId.ToString("00"));
			latestStage = nextStage;
		}

		UILock.SaveStatus();
	}

	public static Stage GetNextStage(this Stage stage){
		// Follows the first branch, looking in the same world and then in the world with the next
		// id, e.g. world 2 then world 3. Returns null if neither has it.
		Stage newStage = StageManager.GetStage(stage.worldId, stage.branches[0]);
		if(newStage == null){
			newStage = StageManager.GetStage(stage.worldId + 1, stage.branches[0]);
		}
		return newStage;
	}

	public static bool Play(this Stage stage){
		// A stage with reqChar 0 or more is played with that character; otherwise the selected
		// character plays.
		var character = stage.reqChar >= 0 ? CharacterManager.GetCharacter(stage.reqChar) : CharacterManager.selectedCharacter;
		// Stamina equal to the cost is enough. The cost is spent and playedStage is set before the
		// scene starts.
		if(CharacterManager.GetStamina(character) >= stage.cost){
			playedStage = stage;
			CharacterManager.UseStamina(character, stage.cost);
			ApplicationController.Instance.StartGame("MainScene");
			return true;
		}
		UIController.Instance.ShowMessage("Not enough stamina", "You need to refill your stamina first");
		if(onNotEnoughStamina != null)
			onNotEnoughStamina();
		return false;
	}

	public static bool PlayDelayed (this Stage stage, float delay) {
		var character = stage.reqChar >= 0 ? CharacterManager.GetCharacter(stage.reqChar) : CharacterManager.selectedCharacter;
		if(CharacterManager.GetStamina(character) >= stage.cost){
			playedStage = stage;
			CharacterManager.UseStamina(character, stage.cost);
			// Stamina is spent now; only the scene start waits for delay.
			Coroutiner.WaitAndDo<string>(delay, ApplicationController.Instance.StartGame, "MainScene");
			return true;
		}
		UIController.Instance.ShowMessage("Not enough stamina", "You need to refill your stamina first");
		if(onNotEnoughStamina != null)
			onNotEnoughStamina();
		return false;
	}
}
