/*
 * Drives the NGUI-based interface as a singleton: it switches menus across scenes, spawns dialogs,
 * plays show and hide transitions, routes the Escape key, and tracks main-menu availability
 * badges. TransIn and TransOut record the tweeners they start in tweenMap and any callback in
 * callbackMap. Each frame, Update calls ResolveTween, which hides or recycles finished objects and
 * fires their callbacks. While anything is still transitioning, mouse, touch and Escape are
 * ignored. GoTo hides the current menu and then asks ApplicationController to change scene, which
 * calls back into ChangeMenu to swap the menu group and show the target menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using BestHTTP;

using Fentaza.Framework;

/// <summary>
/// UI controller.
/// To prevent errors, always add this to parent of all UIs.
/// </summary>
public class UIController : MonoBehaviour {
	
	/// <summary>
	/// Update turns this camera's mouse and touch input on and off each frame; multi-touch is
	/// enabled only between the start-game and end-game events.
	/// </summary>
	public UICamera source;
	/// <summary>
	/// PrepareMenuGroup spawns these prefabs into menuGroupMap, keyed by sceneMenusName.
	/// </summary>
	public MenuGroup[] menuGroups;
	
	public GameObject levelSelectDialog;
	public GameObject shopDialog;
	public GameObject rewardHub;
	public GameObject confirmGemDialog;
	public GameObject messageDialog;
	public GameObject confirmationDialog;
	public GameObject optionDialog;
	public GameObject newsHub;
	public GameObject newsDialog;
	public GameObject questCard;
	public GameObject creditsDialog;
	public GameObject loadingScreen;
	public GameObject loadingSimpleScreen;
	public GameObject emptyBlocker;
	
	/// <summary>
	/// When false, Escape is never forwarded to responders.
	/// </summary>
	public bool useButton = true;
	
	/// <summary>
	/// Normalize uses this to scale world offsets into UI units, so an offset of 1.5 world units
	/// becomes 150.
	/// </summary>
	public int pixelPerUnit = 100;
	
	/// <summary>
	/// Holds messages that arrive while a message dialog is open; Update shows them one per frame,
	/// first in first out.
	/// </summary>
	private Queue<MessageData> messageQueue;
	private struct MessageData {
		public string title;
		public string message;
	}
	
	public static UIController Instance { get; private set; }
	/// <summary>
	/// A second instance only logs an error and leaves Instance unchanged, but it still builds its
	/// own collections and subscribes. Every collection is created here, so public methods called
	/// before Awake would find them null.
	/// </summary>
	private void Awake() {
		if (Instance == null) {
			Instance = this;
		} else {
			Debug.LogError("More than one instance of " + this.GetType());
		}
		
		messageQueue = new Queue<MessageData>();
		
		menuGroupMap = new Dictionary<string, MenuGroup>();
		menuStates = new Stack<MenuState>();
		
		responders = new List<IBackButtonResponder>();
		prefabMap = new Dictionary<GameObject, GameObject>();
		tweenMap = new Dictionary<GameObject, List<UITweener>>();
		callbackMap = new Dictionary<GameObject, Action>();
		toBeDeleted = new List<GameObject>();
		
		FentazaSDK.onViewStateChangedEvent += OnViewStateChanged;
	}

	/// <summary>
	/// Needs ApplicationController.Instance to be assigned before this Start runs.
	/// </summary>
	private void Start() {
		ApplicationController.Instance.onStartGame += OnStartGame;
		ApplicationController.Instance.onEndGame += OnEndGame;
	}

	/// <summary>
	/// Tweens are resolved first, so input stays off for the whole frame in which any tracked
	/// object is still mid-transition.
	/// </summary>
	private void Update() {
		if (ResolveTween()) {
			source.useMouse = false;
			source.useTouch = false;
		} else {
			source.useMouse = true;
			source.useTouch = true;
			
			if (useButton)
				ProcessBackButton();
		}
		
		// At most one queued message is shown per frame; ShowMessage sets _messageDialog again, so
		// the next one waits until that dialog compares null.
		if (messageQueue.Count > 0 && _messageDialog == null) {
			MessageData data = messageQueue.Dequeue();
			ShowMessage(data.title, data.message);
		}
	}
	
	/// <summary>
	/// Reads ApplicationController.Instance here, so it must still exist when this object is
	/// destroyed.
	/// </summary>
	void OnDestroy() {
		FentazaSDK.onViewStateChangedEvent -= OnViewStateChanged;
		ApplicationController.Instance.onStartGame -= OnStartGame;
		ApplicationController.Instance.onEndGame -= OnEndGame;
	}
	
	void OnStartGame() {
		source.allowMultiTouch = true;
	}
	
	void OnEndGame() {
		source.allowMultiTouch = false;
	}
	
	#region Fentaza
	/// <summary>
	/// Shows the empty blocker while the SDK view is visible and recycles it when the view closes.
	/// </summary>
	private void OnViewStateChanged(bool isFentazaViewShown) {
		if (isFentazaViewShown) {
			BlockInput();
		}
		else {
			UnblockInput();
		}
	}
	#endregion
	#region Menu Groups
	private Dictionary<string, MenuGroup> menuGroupMap;
	private MenuGroup currentMenuGroup;
	
	/// <summary>
	/// Spawns one group per frame. Dictionary.Add throws if two prefabs share a sceneMenusName.
	/// </summary>
	private IEnumerator PrepareMenuGroupCoroutine() {
		foreach (MenuGroup mg in menuGroups)
		{
			MenuGroup newMG = mg.Spawn();
			newMG.transform.parent = transform;
			newMG.transform.localScale = new Vector3(1,1,1);
			newMG.transform.localPosition = new Vector3(0f,0f,0f);
			
			this.menuGroupMap.Add(mg.sceneMenusName, newMG);
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Keeps the current instance when the prefab has the same sceneMenusName; otherwise destroys
	/// the old group and spawns a new one. Returns true only when a group was spawned.
	/// </summary>
	private bool ChangeMenuGroup(MenuGroup prefab) {
		if(this.currentMenuGroup != null && !this.currentMenuGroup.sceneMenusName.Equals(prefab.sceneMenusName)) {
			Destroy(this.currentMenuGroup.gameObject);
			this.currentMenuGroup = null;
		}
		
		if(this.currentMenuGroup == null) {
			MenuGroup newMG = prefab.Spawn();
			newMG.transform.parent = transform;
			newMG.transform.localScale = new Vector3(1,1,1);
			newMG.transform.localPosition = new Vector3(0f,0f,0f);
			
			this.currentMenuGroup = newMG;
			
			return true;
		}
		
		return false;
	}
	#endregion
	#region Menu
	/// <summary>
	/// Name of the menu last shown. It is null until the first ShowMenu, which lets GoTo always
	/// proceed on the first call.
	/// </summary>
	private string menuKey;
	private MenuState currentMenuState;
	private Stack<MenuState> menuStates;
	/// <summary>
	/// Parameters from GoTo; they are handed once to the entered menu's Enter.
	/// </summary>
	private object[] menuParameter;
	
	public event System.Action<MenuState> onMenuChange;
	
	/// <summary>
	/// Walks every key of the current group. The matching entry enters (BaseMenu) or is shown;
	/// every other entry exits or is hidden. Only the entered entry receives the callback. If no
	/// key matches, every entry is hidden but menuKey is still set to menuName.
	/// </summary>
	private void ShowMenu(string menuName, System.Action callback = null) {
		GameObject cur = null;
		
		foreach(string _key in currentMenuGroup.Keys) {
			cur = currentMenuGroup[_key];
			
			BaseMenu m = cur.GetComponent<BaseMenu>();
			
			if(_key.Equals(menuName)) {
				if(m)
					m.Enter(callback, menuParameter);
				else
					ShowObject(cur, true, callback);
			} else {
				if(m)
					m.Exit(null);
				else
					ShowObject(currentMenuGroup[_key], false, null);
			}
		}
		
		// Cleared so a later ShowMenu does not pass stale parameters.
		menuParameter = null;
		
		this.menuKey = menuName;
	}
	#endregion
	#region Motion
	/// <summary>
	/// Maps each transitioning object to the tweeners started for it; while this map is non-empty,
	/// Update keeps input disabled.
	/// </summary>
	private Dictionary<GameObject, List<UITweener>> tweenMap;
	/// <summary>
	/// One pending callback per object; a newer non-null callback replaces an older one.
	/// </summary>
	private Dictionary<GameObject, Action> callbackMap;
	/// <summary>
	/// Collects keys during enumeration, because tweenMap cannot be changed while it is being
	/// iterated.
	/// </summary>
	private List<GameObject> toBeDeleted;

	/// <summary>
	/// Returns true while any object is still tracked. Tweeners with tweenGroup &gt;= 0 are
	/// ignored, and any enabled tweener means the object is not done. When every tweener has
	/// finished, the object is hidden unless a tweener ended Forward or was null. A
	/// reverse-finished TransOut object is recycled (destroyOnExit) or deactivated; a TransIn
	/// object stays active. Either way the object's callback fires and its entry is dropped.
	/// </summary>
	private bool ResolveTween() {
		bool isSceneChange = false;
		foreach(GameObject key in tweenMap.Keys) {
			//Check null or deleted
			if(key == null || !tweenMap.ContainsKey(key)) {
				isSceneChange = true;
				break;
			}
			
			if(tweenMap[key] != null) {
				if(tweenMap[key].Count > 0) {
					bool isDone = true;
					bool enabled = true;
					
					foreach(UITweener ut in tweenMap[key]) {
						if(ut == null) {
							isDone = true;
							enabled = false;
							break;
						} else {
							if(ut.tweenGroup >= 0)
								continue;
						
							if(ut.enabled) {
								isDone = false;
								break;
							}
							
							// Forward means the tweener was played by TransIn, so the object must
							// stay visible.
							if(ut.direction == AnimationOrTween.Direction.Forward) {
								enabled = false;
							}
						}
					}
					
					if(isDone) {
						if(enabled) {
							BaseMenu m = key.GetComponent<BaseMenu>();
							if(m && m.destroyOnExit) {
								key.Recycle();
							} else {
								NGUITools.SetActive(key, false);
							}
						}
						toBeDeleted.Add(key);
					}
				} else {
					toBeDeleted.Add(key);
				}
			}
		}
		
		// Drops all entries, including ones for live objects; keys already collected before the
		// break still get their callbacks below.
		if(isSceneChange) {
			tweenMap.Clear();
		}
		
		// Each callback runs before its tweenMap entry is removed.
		foreach(GameObject key in toBeDeleted) {
			if(callbackMap.ContainsKey(key) && callbackMap[key] != null) {
				callbackMap[key]();
				callbackMap.Remove(key);
			}
			tweenMap.Remove(key);
		}
		
		toBeDeleted.Clear();
		
		return tweenMap.Count > 0;
	}
	#endregion
	#region Back button
	/// <summary>
	/// Acts on key release. Only the responder with the greatest raycast depth is notified, e.g.
	/// with depths 3 and 7, only the one at 7 responds.
	/// </summary>
	private void ProcessBackButton() {
		if(Input.GetKeyUp(KeyCode.Escape) && responders.Count > 0) {
			SortResponder();
			responders[0].RespondToBackButton();
		}
	}
	#endregion
	#region IBackButtonResponder
	private List<IBackButtonResponder> responders;
	
	/// <summary>
	/// Depths are recomputed on every press, because widgets may have moved; the list is then
	/// sorted in descending order so index 0 is the topmost.
	/// </summary>
	private void SortResponder() {
		foreach (IBackButtonResponder r in responders) {
			r.depth = NGUITools.CalculateRaycastDepth(r.responderObject);
		}
		responders.Sort((r1, r2) => r2.depth.CompareTo(r1.depth));
	}
	
	/// <summary>
	/// Duplicates are allowed; List.Remove removes only the first occurrence.
	/// </summary>
	public void RegisterResponder(IBackButtonResponder responder) {
		responders.Add(responder);
	}
	
	public void RemoveResponder(IBackButtonResponder responder) {
		responders.Remove(responder);
	}
	#endregion
	
	#region UI Display
	/// <summary>
	/// When a prefab has an entry here, Show reuses the mapped instance instead of spawning a new
	/// one.
	/// </summary>
	private Dictionary<GameObject, GameObject> prefabMap;
	
	/// <summary>
	/// Plays every ungrouped tweener forward. With none, the callback runs at once; otherwise
	/// ResolveTween calls it once all of them have finished.
	/// </summary>
	public void TransIn(GameObject obj, Action callback = null) {
		List<UITweener> utList = new List<UITweener>();
		bool haveTweener = false;
		foreach (UITweener ut in obj.GetComponentsInChildren<UITweener>()) {
			if (ut.tweenGroup >= 0)
				continue;
			haveTweener = true;
			ut.Play(true);
			utList.Add(ut);
		}
		if (!haveTweener) {
			if (callback != null)
				callback();
		} else {
			tweenMap[obj] = utList;
	
			if(callback != null)
				callbackMap[obj] = callback;
		}
	}
	
	/// <summary>
	/// Plays ungrouped tweeners in reverse. With none, the object is recycled or deactivated
	/// immediately and the callback runs at once.
	/// </summary>
	public void TransOut(GameObject obj, Action callback = null) {
		List<UITweener> utList = new List<UITweener>();
		bool haveTweener = false;
		foreach (UITweener ut in obj.GetComponentsInChildren<UITweener>()) {
			if (ut.tweenGroup >= 0)
				continue;
			haveTweener = true;
			ut.Play(false);
			utList.Add(ut);
		}
		if (!haveTweener) {
			BaseMenu baseMenu = obj.GetComponent<BaseMenu>();
			if (baseMenu && baseMenu.destroyOnExit) {
				tweenMap.Remove(obj);
				obj.Recycle();
			} else {
				NGUITools.SetActive(obj, false);
			}
			
			if (callback != null)
				callback();
		} else {
			tweenMap[obj] = utList;
		
			if(callback != null)
				callbackMap[obj] = callback;
		}
	}
	
	/// <summary>
	/// Acts only on a change of state. Showing an object that is already active does nothing and
	/// never invokes the callback; hiding an object that is already inactive invokes the callback
	/// right away.
	/// </summary>
	public void ShowObject(GameObject obj, bool show, Action callback = null) {
		if(show) {
			if(!NGUITools.GetActive(obj)) {
				NGUITools.SetActive(obj, true);
				TransIn(obj, callback);
			}
		} else {
			if(NGUITools.GetActive(obj)) {
				TransOut(obj, callback);
			} else {
				if (callback != null)
				callback();
			}
		}
	}
	
	/// <summary>
	/// Parents the instance under this controller at unit scale. A BaseMenu handles its own entry;
	/// anything else goes through ShowObject.
	/// </summary>
	public GameObject Show(GameObject uiPrefab, Vector3 pos, Action callback = null, params object[] param) {
		GameObject go;
		if(prefabMap.ContainsKey(uiPrefab)) {
			go = prefabMap[uiPrefab];
		} else {
			go = uiPrefab.Spawn();
		}
		go.transform.parent = transform;
		go.transform.localScale = new Vector3(1,1,1);
		go.transform.localPosition = pos;
		BaseMenu m = go.GetComponent<BaseMenu>();
		// A params array is null only when the caller passes null explicitly; calling with no
		// extra arguments gives an empty array.
		if(m != null)
			if(param == null)
				m.Enter(callback);
			else
				m.Enter(callback, param);
		else
			ShowObject(go, true, callback);
		
		return go;
	}
	
	/// <summary>
	/// Centres x and y but keeps the prefab's own z; no callback.
	/// </summary>
	public GameObject Show(GameObject uiPrefab, params object[] param) {
		Vector3 pos = new Vector3(0f, 0f, uiPrefab.transform.position.z);
		
		return Show(uiPrefab, pos, null, param);
	}
	
	public GameObject ShowAndNormalize(GameObject uiPrefab, Vector3 pos, bool limitToScreen = false, params object[] param) {
		Vector3 p = Normalize(uiPrefab, pos, limitToScreen);
			
		return Show(uiPrefab, p, null, param);
	}
	
	/// <summary>
	/// For example, pos (2,1,0) with the camera at (0,0,-10) and pixelPerUnit 100 gives
	/// (200,100,1000), and z is then zeroed. With clamping, an 800-pixel screen and
	/// pixelSizeAdjustment 1 give limitX 400. A widget with extent 50 at x 380 would overflow (430
	/// &gt; 400), so it moves to 350. The bounds come from the passed object, which is the prefab
	/// when called from ShowAndNormalize.
	/// </summary>
	public Vector3 Normalize(GameObject go, Vector3 pos, bool limitToScreen = false) {
		Vector3 p = pos - Camera.main.transform.position;
		p = p * pixelPerUnit;
		
		if (limitToScreen) {
			float limitX = Screen.width * 0.5f * UIRoot.list[0].pixelSizeAdjustment;
			float limitY = Screen.height * 0.5f * UIRoot.list[0].pixelSizeAdjustment;
			
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);

			if (p.x - b.extents.x < -limitX) {
				p.x = -limitX + b.extents.x;
			}
			else if (p.x + b.extents.x > limitX) {
				p.x = limitX - b.extents.x;
			}
			
			if (p.y - b.extents.y < -limitY) {
				p.y = -limitY + b.extents.y;
			}
			else if (p.y + b.extents.y > limitY) {
				p.y = limitY - b.extents.y;
			}
		}
		
		p.z = 0f;
		
		return p;
	}
	#endregion
	
	#region public Get
	public void PrepareMenuGroup() {
		StartCoroutine(PrepareMenuGroupCoroutine());
	}
	
	/// <summary>
	/// Runs as ApplicationController.ChangeScene's callback. It waits for the state's own
	/// coroutine, then swaps the group, shows the menu and notifies listeners.
	/// </summary>
	private IEnumerator ChangeMenu() {
		if(this.currentMenuState.callback != null)
			yield return StartCoroutine(this.currentMenuState.callback());
		
		ChangeMenuGroup(this.currentMenuState.menuGroup);
		ShowMenu(this.currentMenuState.menuName);
		if(onMenuChange != null)
			onMenuChange(currentMenuState);
	}
	
	private void ChangeScene() {
		ApplicationController.Instance.ChangeScene(this.currentMenuState.sceneName, ChangeMenu);
	}
	
	/// <summary>
	/// Does nothing when the requested menuName is already shown, comparing names only. The app
	/// state changes at once, but the scene change waits until the current menu's hide transition
	/// finishes; if that menu is already inactive, it starts immediately.
	/// </summary>
	public void GoTo(MenuState menuState, bool registerState = false, params object[] parameter) {
		if(menuKey == null || !menuKey.Equals(menuState.menuName)) {
			ApplicationController.Instance.ChangeState(menuState.appState);
			
			if(registerState) {
				if(currentMenuState != null)
					menuStates.Push(currentMenuState);
			}
			currentMenuState = menuState;
			menuParameter = parameter;
			
			if(this.currentMenuGroup == null)
				ChangeScene();
			else
				ShowObject(currentMenuGroup[menuKey], false, ChangeScene);
		}
	}
	
	/// <summary>
	/// Calls GoTo without registerState so the popped state is not pushed again. An empty stack
	/// does nothing.
	/// </summary>
	public void Back() {
		if(menuStates.Count > 0) {
			MenuState ms = menuStates.Pop();
			GoTo(ms);
		}
	}
	
	public void ClearStates() {
		menuStates.Clear();
	}

	public MenuState currentState {get{return currentMenuState;}}
	/// <summary>
	/// Top of the history stack, or null when the stack is empty.
	/// </summary>
	public MenuState previousState {get{if(menuStates.Count > 0) {return menuStates.Peek(); } return null;}}

	public GameObject currentMenu {get{return currentMenuGroup[menuKey];}}
	#endregion
	
	#region Create
	/// <summary>
	/// Each cached field keeps its spawned dialog, so repeated Open calls return the existing
	/// instance until the field compares null again.
	/// </summary>
	private GameObject _levelSelectDialog;
	public GameObject OpenLevelSelect(params object[] param) {
		if(_levelSelectDialog == null) {
			_levelSelectDialog = Show(levelSelectDialog, param);
		}
		
		return _levelSelectDialog;
	}
	
	private GameObject _shopDialog;
	/// <summary>
	/// On first open, all four values reach the dialog and the source is recorded. If the shop is
	/// already open, only the tab changes (chest tab first, then bundle), and pause and source are
	/// ignored.
	/// </summary>
	public GameObject OpenShop(bool pause = false, bool showChestTab = false, bool showBundTab = false, string source = null) {
		if(_shopDialog == null) {
			if(source == null)
				source = "gem_source_normal";
			_shopDialog = Show(shopDialog, pause, showChestTab, showBundTab, source);
			
			WelleFen.RecordGemLanded(source);
		} else {
			ShopDialog d = _shopDialog.GetComponent<ShopDialog>();
			if(showChestTab) {
				d.ShowChestTab();
			} else if(showBundTab) {
				d.ShowBundleTab();
			} else {
				d.ShowGemTab();
			}
		}
		
		return _shopDialog;
	}
	
	private GameObject _rewardHub;
	public GameObject OpenReward() {
		if(_rewardHub == null) {
			_rewardHub = Show(rewardHub);
		}
		
		return _rewardHub;
	}
	
	private GameObject _messageDialog;
	/// <summary>
	/// Only one message dialog exists at a time; extra messages wait in messageQueue.
	/// </summary>
	public void ShowMessage(string title, string message) {
		if(_messageDialog == null) {
			_messageDialog = Show(messageDialog, title, message);
		} else {
			MessageData data = new MessageData() {title=title, message=message};
			messageQueue.Enqueue(data);
		}
	}
	
	private GameObject _confirmationDialog;
	/// <summary>
	/// If the dialog is already open, the new title, message and callbacks are ignored.
	/// </summary>
	public GameObject ShowConfirmation(string title, string message, Action yesCallback = null, Action noCallback = null) {
		if(_confirmationDialog == null) {
			_confirmationDialog = Show(confirmationDialog, title, message, yesCallback, noCallback);
		}
		return _confirmationDialog;
	}
	
	private GameObject _confirmGemDialog;
	public GameObject ShowGemConfirmation(string title, string message, string coin, string gem, Action yesCallback = null, Action noCallback = null) {
		if(_confirmGemDialog == null) {
			_confirmGemDialog = Show(confirmGemDialog, title, message, coin, gem, yesCallback, noCallback);
		}
		return _confirmGemDialog;
	}
	
	private GameObject _optionDialog;
	public GameObject ShowOption() {
		if(_optionDialog == null) {
			_optionDialog = Show(optionDialog);
		}
		return _optionDialog;
	}
	
	/// <summary>
	/// Not cached, so every call spawns another hub.
	/// </summary>
	public GameObject ShowNewsHub() {
		IEnumerable<News> newsN = ApplicationController.Instance.GetBackendService().GetNews();
		return Show(newsHub, newsN);
	}
	
	public GameObject ShowNews(News news) {
		return Show(newsDialog, news);
	}
	
	/// <summary>
	/// SetData runs after Show, so the card's entry has already begun before its quest is set.
	/// </summary>
	public GameObject ShowQuestCard(EventQuest quest) {
		GameObject g = Show(questCard);
		QuestCard c = g.GetComponent<QuestCard>();
		c.SetData(quest);
		
		return g;
	}
	
	public GameObject ShowCredits() {
		return Show(creditsDialog);
	}
	
	//Loading
	GameObject _loadingScreen;
	GameObject _loadingSimpleScreen;
	
	public GameObject ShowLoading() {
		if(_loadingScreen == null) {
			_loadingScreen = Show(loadingScreen);
		} else {
			ShowObject(_loadingScreen, true);
		}
		
		return _loadingScreen;
	}
	
	/// <summary>
	/// Recycles only after the hide transition completes. The field keeps its reference, so a later
	/// ShowLoading re-shows through ShowObject while it is non-null.
	/// </summary>
	public void HideLoading() {
		if(_loadingScreen != null) {
			ShowObject(_loadingScreen, false, delegate {
				_loadingScreen.Recycle();
			});
		}
	}
	
	public GameObject ShowLoadingSimple() {
		if(_loadingSimpleScreen == null) {
			_loadingSimpleScreen = Show(loadingSimpleScreen);
		} else {
			ShowObject(_loadingSimpleScreen, true);
		}
		
		return _loadingSimpleScreen;
	}
	
	public void HideLoadingSimple() {
		if(_loadingSimpleScreen != null) {
			ShowObject(_loadingSimpleScreen, false, delegate {
				_loadingSimpleScreen.Recycle();
			});
		}
	}
	
	GameObject _emptyBlocker;
	public GameObject blocker { get { return _emptyBlocker; } }
	public GameObject BlockInput() {
		if(_emptyBlocker == null) {
			_emptyBlocker = Show(emptyBlocker);
		}
		
		return _emptyBlocker;
	}
	
	/// <summary>
	/// Recycles at once, with no transition.
	/// </summary>
	public void UnblockInput() {
		if(_emptyBlocker != null) {
			_emptyBlocker.Recycle();
		}
	}

	#endregion
	#region Interaction
	/// <summary>
	/// Dispatches on the first token and returns true when handled. Convert.ToInt32 throws on a
	/// missing or non-numeric second token. For example, ["stage","12"] opens level select if stage
	/// 12 exists and otherwise returns false. quest_event returns true even when no quest matches.
	/// </summary>
	public bool ProcessNews(News news) {
		string[] split = news.splitAction;
		IBackendService backend = ApplicationController.Instance.GetBackendService();
		
		if(split != null && split.Length > 0) {
			if(split[0].Equals("shop_promotion")) {
				OpenShop(false, false, false, "gem_source_promotion");
				return true;
				
			} else if(split[0].Equals("bund_promotion")) {
				OpenShop(false, false, true, "gem_source_bundle");
				return true;
				
			} else if(split[0].Equals("char_promotion")) {
				ApplicationController.Instance.GoToMenu("Character", Convert.ToInt32(split[1]));
				return true;
			}
			
			
			
			
			else if(split[0].Equals("quest_event")) {
				EventQuest selected = null;
				
				int eventId = Convert.ToInt32(split[1]);
				foreach(EventQuest quest in backend.GetEventQuests()) {
					if (quest.id == eventId) {
						selected = quest;
						break;
					}
				}
				
				if(selected != null) {
					ShowQuestCard(selected);
				}
				
				return true;
			}
			
			
			else if(split[0].Equals("wheel_event")) {
				ApplicationController.Instance.GoToMenu("FortuneWheel");
				return true;
			}
			
			else if(split[0].Equals("relic_event")) {
				OpenShop(false, true, false, "gem_source_chestpromo");
				return true;
			}
			
			else if(split[0].Equals("stage")) {
				int stageId = Convert.ToInt32(split[1]);
				
				Stage s = StageManager.GetStage(stageId);
				if(s != null) {
					OpenLevelSelect(s);
					return true;
				}
			}
		}
		
		return false;
	}
	#endregion
	
	#region Main Menu Movie Clip
	/// <summary>
	/// Flags mirrored from the game managers; most of their events fire only when a value changes.
	/// </summary>
	public bool isSpinAvailable {get; private set;}
	public int availableUpgrades {get; private set;}
	public int availableAlmanac {get; private set;}
	public bool isNewRelicAvailable {get; private set;}
	public bool isStashAvailable {get; private set;}
	public bool isNewSlotAvailable {get; private set;}
	public bool isDailyBonusAvailable {get; private set;}
	public bool isFreeChestAvailable {get; private set;}
	
	public event Action<bool> onSpinAvailable;
	public event Action<int> onUpgradesAvailable;
	public event Action<int> onAlmanacAvailable;
	public event Action<bool> onNewRelicAvailable;
	public event Action<bool> onStashAvailable;
	public event Action<bool> onNewSlotAvailable;
	public event Action<bool> onDailyBonusAvailable;
	public event Action<bool> onFreeChestAvailable;
	
	/// <summary>
	/// Each coroutine field doubles as a busy flag. A new check starts only while it is null, and
	/// each coroutine nulls its own field on finishing, so overlapping requests are dropped.
	/// </summary>
	IEnumerator upgradesCo;
	IEnumerator almanacCo;
	IEnumerator newRelicCo;
	
	/// <summary>
	/// Counts, over bought characters, upgrade types with a positive cost that Store.coin covers.
	/// Two bought characters with one affordable upgrade each give 2. It yields per type to spread
	/// the work across frames.
	/// </summary>
	IEnumerator CheckAvailableUpgradesCo() {
		int count = 0;
		
		yield return CharacterManager.GetAllCharactersAsync();
		PlayerCharacter[] pcs = (PlayerCharacter[]) CharacterManager.asyncResult;
		if(pcs != null && pcs.Length > 0) {
			foreach(PlayerCharacter pc in pcs) {
				if(pc.boughtStatus) {
				
					for(int i=0; i<(int) PlayerCharacter.Upgrade.NumOfType; i++) {
						int cost = pc.upgrade.GetUpgradeCost(i);
						if(cost > 0) {
							if(Store.coin >= cost) {
								count++;
							}
						}
						yield return null;
					}
				}
				yield return null;
			}
		}
		
		if(availableUpgrades != count) {
			availableUpgrades = count;
			if(onUpgradesAvailable != null) {
				onUpgradesAvailable(availableUpgrades);
			}
		}
		
		upgradesCo = null;
	}
	
	/// <summary>
	/// Counts rewards that are unlocked but not yet claimed, checking one per frame.
	/// </summary>
	IEnumerator CheckAvailableAlmanacCo() {
		yield return ZombieManager.GetSortedAlmanacRewardsAsync();
		Dictionary<int, AlmanacReward> almanacRewards = (Dictionary<int, AlmanacReward>) ZombieManager.asyncResult;
		
		int count = 0;
		foreach(AlmanacReward ar in almanacRewards.Values) {
			if(ar.unlockStatus) {
				if(ar.notYetClaimed) {
					count++;
				}
			}
			yield return null;
		}
		
		if(availableAlmanac != count) {
			availableAlmanac = count;
			if(onAlmanacAvailable != null) {
				onAlmanacAvailable(availableAlmanac);
			}
		}
		
		almanacCo = null;
	}
	
	/// <summary>
	/// Stops at the first relic that is unlocked but not yet seen.
	/// </summary>
	IEnumerator CheckAvailableNewRelicCo() {
		yield return null;
		
		Dictionary<int, RelicData> allRelics = RelicManager.GetAllRelics();
		bool isNewRelic = false;
		foreach(RelicData relic in allRelics.Values) {
			if(RelicManager.IsUnlocked(relic) && !RelicManager.IsSeen(relic)) {
				isNewRelic = true;
				break;
			}
			yield return null;
		}
		
		if(isNewRelicAvailable != isNewRelic) {
			isNewRelicAvailable = isNewRelic;
			if(onNewRelicAvailable != null) {
				onNewRelicAvailable(isNewRelicAvailable);
			}
		}
		
		newRelicCo = null;
	}
	
	public void CheckAvailableSpin() {
		if(isSpinAvailable != BlessingManager.Instance.isAbleToRoll) {
			isSpinAvailable = BlessingManager.Instance.isAbleToRoll;
			if(onSpinAvailable != null) {
				onSpinAvailable(isSpinAvailable);
			}
		}
	}
	
	public void CheckAvailableUpgrades() {
		if(upgradesCo == null) {
			upgradesCo = CheckAvailableUpgradesCo();
			StartCoroutine(upgradesCo);
		}
	}
	
	public void CheckAvailableAlmanac() {
		if(almanacCo == null) {
			almanacCo = CheckAvailableAlmanacCo();
			StartCoroutine(almanacCo);
		}
	}
	
	public void CheckAvailableNewRelic() {
		if(newRelicCo == null) {
			newRelicCo = CheckAvailableNewRelicCo();
			StartCoroutine(newRelicCo);
		}
	}
	
	/// <summary>
	/// Fires its event on every call, whether or not the value changed; true when any chest has a
	/// positive store balance.
	/// </summary>
	public void CheckAvailableStash() {
		isStashAvailable = false;
		foreach(ChestData chest in RelicManager.chests) {
			if(Store.GetBalance(chest.storeId) > 0) {
				isStashAvailable = true;
				break;
			}
		}
		if(onStashAvailable != null) {
			onStashAvailable(isStashAvailable);
		}
	}
	
	public void CheckAvailableNewSlots() {
		bool hasSlot = false;
		IEnumerable<RelicInventorySlot> slots = PlayerDataManager.Instance.GetAllRelicSlot();
		foreach (RelicInventorySlot slot in slots) {
			if(!slot.hasSeen) {
				hasSlot = true;
				break;
			}
		}
		
		if(isNewSlotAvailable != hasSlot) {
			isNewSlotAvailable = hasSlot;
			if(onNewSlotAvailable != null) {
				onNewSlotAvailable(isNewSlotAvailable);
			}
		}
	}
	
	/// <summary>
	/// The result arrives later through the backend callback, which fires the event on every
	/// response.
	/// </summary>
	public void CheckAvailableDailyBonus() {
		IBackendService be = ApplicationController.Instance.GetBackendService();
		be.CheckDailyRewards(delegate(int day, bool isClaimed) {
			isDailyBonusAvailable = !isClaimed;
			if (onDailyBonusAvailable != null) {
				onDailyBonusAvailable(isDailyBonusAvailable);
			}
		});
	}
	
	public void CheckAvailableFreeChest() {
		if(isFreeChestAvailable != RewardManager.CanClaimFreeChest()) {
			isFreeChestAvailable = RewardManager.CanClaimFreeChest();
			if(onFreeChestAvailable != null) {
				onFreeChestAvailable(isFreeChestAvailable);
			}
		}
	}
	
	/// <summary>
	/// The three coroutine checks finish in later frames and the daily-bonus check whenever the
	/// backend replies; the rest update immediately.
	/// </summary>
	public void CheckAll() {
		CheckAvailableSpin();
		CheckAvailableUpgrades();
		CheckAvailableAlmanac();
		CheckAvailableNewRelic();
		CheckAvailableStash();
		CheckAvailableNewSlots();
		CheckAvailableDailyBonus();
		CheckAvailableFreeChest();
	}
	#endregion
}
