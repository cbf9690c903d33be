/*
 * Singleton that runs unlock missions as topic subscribers. Missions are loaded from the
 * unlockables table, subscribed under their topic, and mapped to their unlock id. Publish queues
 * one coroutine per event, so events are handled one at a time; each one updates that topic's
 * missions over several frames and queues any that complete. Update shows one completion message
 * at a time and grants the skin, or records the almanac reward, for that unlock id. When the
 * publish queue empties, Save writes all progress and status back in one UPDATE and unsubscribes
 * completed missions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MissionManager : MonoBehaviour {
	#region Singleton
	public static MissionManager Instance { get; private set; }
	#endregion

	#region Data from Inspector
	public GameObject missionMessage;
	#endregion

	#region Misc
	/// <summary>
	/// Update takes one mission from this queue only while no message panel is open.
	/// </summary>
	private Queue<Mission> completedMQ;
	private Dictionary<string, List<Mission>> subscriber;	//TopicName, SubscriberOfThatTopic
	/// <summary>
	/// Entries are never removed here, so completed missions stay mapped and every Save writes them
	/// again.
	/// </summary>
	private Dictionary<Mission, int> muMap;	//Mission, UnlockableId

	/// <summary>
	/// The head is the publish coroutine that is running; it stays queued until it finishes, then
	/// starts the next.
	/// </summary>
	private Queue<IEnumerator> publishQueue;
	
	private GameObject panel;
	#endregion
	
	#region Initialization
	private void Awake(){
		if(Instance == null){
			Instance = this;
		}else Debug.LogError("More than one instance of " + this.GetType());
		
		completedMQ = new Queue<Mission>();
		subscriber = new Dictionary<string, List<Mission>>();
		muMap = new Dictionary<Mission, int>();
		
		publishQueue = new Queue<IEnumerator>();
	}
	#endregion
	
	#region Update
	private void Update(){
		if(completedMQ.Count > 0 && panel == null){
			Mission currentMission = completedMQ.Dequeue();
			panel = UIController.Instance.Show (missionMessage, new object[]{currentMission.missionData.description});

			PlayerSkin playerSkin = CharacterManager.GetSkinByUnlockId(muMap[currentMission]);
			if (playerSkin != null) {
				Store.Give(playerSkin.storeId, 1, true);
				WelleFen.RecordCharacterUnlock(StageManager.latestStage, null, playerSkin, "character_source_achievement");
			}	

			AlmanacReward almanacReward = ZombieManager.GetAlmanacRewardByUnlockId(muMap[currentMission]);
			if (almanacReward != null) {
				if(almanacReward.notYetClaimed) {
					WelleFen.RecordAlmanacUnlock(almanacReward, StageManager.latestStage);
				}
			}
		}
	}
	#endregion
	
	#region Mission Manager Core
	// init missions upon game start
	public void InitMission() {
		LoadUnlockables();
		Save();
	}
	
	// load all unlocked missions
	private void LoadUnlockables() {
		// Rows with status 0 are those not yet marked complete by Save; their progress column
		// seeds each mission.
		List<Dictionary<string, object>> results = SQLite.ExecuteQuery("SELECT u.id AS uid, u.progress, m.* " +
		                                                               "FROM mission m JOIN unlockables u ON (m.id = u.mission_id) " +
																	   "WHERE u.status = 0", true);
		foreach(Dictionary<string, object> result in results) {
			MissionData md = new MissionData(result);
			Mission m = CreateMission(md, (float) System.Convert.ToDouble(result["progress"]));
			muMap.Add(m, (int) result["uid"]);
		}
	}
	#endregion
	
	#region Manage Missions
	// Mission Maintenance
	private Mission CreateMission(MissionData md, float savedData) {
		Mission m = new Mission(md, savedData);
		Subscribe(md.topic, m);
		return m;
	}
	
	// Create new mission (when player unlock a mission)
	private Mission CreateMission(MissionData md) {
		return CreateMission(md, 0f);
	}
	
	// Remove subscription
	private void DestroyMission(Mission m) {
		Unsubscribe(m.missionData.topic, m);
	}
	
	// The missions of a character: those that unlock its skins.
	public Mission[] GetMissions(int charId) {
		List<Mission> missions = new List<Mission>();
		foreach(PlayerSkin skin in CharacterManager.GetAllSkin()) {
			// Scans all of muMap for every skin, so a mission is added once for each matching skin
			// of that character.
			foreach(KeyValuePair<Mission, int> pair in muMap) {
				if(skin.charId == charId && pair.Value == skin.unlockId) missions.Add(pair.Key);
			}
		}
		return missions.ToArray();
	}
	
	/// <summary>
	/// Only unsubscribes matching missions; they stay in muMap and are still saved.
	/// </summary>
	public void DestroyMissionByUnlockId(int unlockId) {
		foreach(KeyValuePair<Mission, int> pair  in muMap) {
			if(pair.Value == unlockId) {
				DestroyMission(pair.Key);
			}
		}
	}
	#endregion
	
	#region Data management	
	private IEnumerator SaveCoroutine() {
		yield return null;
		
		StringBuilder query = new StringBuilder("UPDATE unlockables SET ");
		StringBuilder progress = new StringBuilder("progress = CASE ");
		// Rows already at status 1 stay 1. For example, with ids 3 and 7 the status part reads
		// CASE WHEN status = 0 THEN CASE WHEN id = 3 THEN 1 WHEN id = 7 THEN 0 END ELSE 1 END.
		StringBuilder status = new StringBuilder(", status = CASE WHEN status = 0 THEN CASE ");
		
		foreach(Mission m in muMap.Keys) {
			progress.Append("WHEN id = ").Append(muMap[m]).Append(" THEN ").Append(m.progress).Append(" ");
			status.Append("WHEN id = ").Append(muMap[m]).Append(" THEN ").Append(m.isCompleted ? 1 : 0).Append(" ");
			if(m.isCompleted) {
				// A completed mission stops receiving publishes but keeps its row entry in the
				// query.
				DestroyMission(m);
			}
			
			// Yields once per mission, so building the query spans one frame per mission.
			yield return null;
		}
		
		progress.Append("ELSE progress END");
		status.Append("END ELSE 1 END");
		
		SQLite.ExecuteQueryAsync(query.ToString() + progress.ToString() + status.ToString());
	}
	
	//update all unlockables for missions
	public void Save(){
		// Nothing is written while in a dungeon, but progress keeps changing in memory and is
		// written by a later Save.
		if(GameController.Instance == null || GameController.Instance.state != GameState.INDUNGEON) {
			StartCoroutine(SaveCoroutine());
		}
	}
	#endregion
	
	#region Subscription
	// Subscribe to topic
	public void Subscribe(string topic, Mission mission) {
		if(!subscriber.ContainsKey(topic)) {	//If topic not found on subscriber map, add it and create new subscriber list
			subscriber.Add(topic, new List<Mission>());
		}
		
		List<Mission> msList = subscriber[topic];
		if(!msList.Contains(mission)) msList.Add(mission);		//if mission not found on current topic, add it
	}
	
	// Unsubscribe from topic
	public void Unsubscribe(string topic, Mission mission) {
		if(subscriber.ContainsKey(topic)) {	//If topic found on subscriber map, remove mission from its subscriber list
			subscriber[topic].Remove(mission);
		}
	}
	
	// Publish to a topic
	private IEnumerator PublishCoroutine(string topic, float data) {
		yield return null;
		
		// Enumerates a copy of the subscriber list across yields, so the list may change while a
		// publish is running.
		foreach(Mission m in new List<Mission>(subscriber[topic])) {
			if(!m.isCompleted){
				m.Update(data);
				if(m.isCompleted) {
					completedMQ.Enqueue(m);
				}
				
				// Yields only after updating an incomplete mission; completed ones are passed over
				// within the same frame.
				yield return null;
			}
		}

		// Removes this routine, the queue head, then starts the next one, or saves once the queue
		// is empty.
		publishQueue.Dequeue();
		if(publishQueue.Count > 0) {
			StartCoroutine(publishQueue.Peek());
		} else {
			Save();
		}
	}
	
	public void Publish(string topic, float data) {
		// Topics never subscribed to are dropped without queuing; a topic whose list is empty
		// still queues a routine.
		if(subscriber.ContainsKey(topic)) {
			IEnumerator routine = PublishCoroutine(topic, data);
			publishQueue.Enqueue(routine);
			// Starts the routine only if no other publish is running; otherwise the running one
			// starts it when it finishes.
			if(publishQueue.Count <= 1) {
				StartCoroutine(routine);
			}
		}
	}
	#endregion
}
