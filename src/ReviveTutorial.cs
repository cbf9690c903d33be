/*
 * When the player dies in a game, waits delay seconds, then finds the revive dialog and its revive
 * button. It pauses time and shows a blocker over that button, and clicking the button ends the
 * step. Subscriptions chain from the application's game start to the game controller's start,
 * where the player's death event is hooked. They are undone at game end or in OnEnd.
 */
using UnityEngine;
using System.Collections;

public class ReviveTutorial : AbstractTutorial {

	public GameObject dynamicBlocker;
	public GameObject clickableBlocker;
	public float delay;
	
	private PlayerBehavior player;
	private GameObject reviveBtn;

	private void OnStartGame(){
		GameController.Instance.onGameStart += OnPlayerReady;
	}
	
	private void OnPlayerReady(){
		// The handler removes itself, so the death hook is added once per game.
		GameController.Instance.onGameStart -= OnPlayerReady;
		player = GameController.Instance.player.GetComponent<PlayerBehavior>();
		player.OnPlayerDeath += OnDead;
	}
	
	private void OnEndGame(){
		if (player != null) {
			player.OnPlayerDeath -= OnDead;
			player = null;
		}
	}
	
	private void OnDead(){	
		Coroutiner.StartCoroutineDelegate(ShowReviveButton());
	}
	
	private IEnumerator ShowReviveButton(){
		yield return new WaitForSeconds(delay);
		ReviveDialog dialog = null;
		UITweener tweener = null;
		// Polls each frame until a ReviveDialog exists under the UI root; its tweener is read in
		// the same pass.
		while(dialog == null){
			dialog = UIController.Instance.GetComponentInChildren<ReviveDialog>() as ReviveDialog;
			if (dialog) {
				tweener = dialog.GetComponent<UITweener>() as UITweener;
			}
			yield return null;
		}
		
		Transform dlgTransform = dialog.transform.Find("Anchors");
		Transform normalTransform = dlgTransform.Find("dialogNormal");
		Transform withItemTransform = dlgTransform.Find("dialogWithItem");
		
		// The button is looked up under the normal layout first, then under the layout with an
		// item, along a fixed child path, once per frame until it is found.
		while(reviveBtn == null){
			Transform t = normalTransform.Find("Dialog");
			if (t == null) {
				t = withItemTransform.Find("Dialog");
			}
			if (t != null) {
				reviveBtn = t.Find("Background").Find("Grid").Find("HadesRevive").gameObject as GameObject;
			}
			yield return null;
		}
		
		while(!reviveBtn.activeInHierarchy){
			yield return null;
		}
		
		// Time is frozen only after the dialog's tween component stops running.
		while(tweener.enabled){
			yield return null;
		}
		
		Time.timeScale = 0;
		ForceToRevive();
	}
	
	private void ForceToRevive(){
		GameObject blocker = UIController.Instance.Show(dynamicBlocker, reviveBtn, Localization.Get("tutorial.blessing.label.10")) as GameObject;
		ObjectNotifier notifier = reviveBtn.AddComponent<ObjectNotifier>();
		// The click handler recycles the blocker, removes itself and ends the step, whose OnEnd
		// restores timeScale to 1.
		notifier.onClickDelegate = () => {
			blocker.Recycle();
			Destroy(notifier);
			OnEnd();
		};
	}

	public override void OnStart(){
		ApplicationController.Instance.onStartGame += OnStartGame;
		ApplicationController.Instance.onEndGame += OnEndGame;
	}
	
	public override void OnUpdate(){}
	
	public override void OnEnd(){
		Time.timeScale = 1;
		if (player != null) {
			player.OnPlayerDeath -= OnDead;
			player = null;
		}
		ApplicationController.Instance.onStartGame -= OnStartGame;
		ApplicationController.Instance.onEndGame -= OnEndGame;
		base.OnEnd();
	}
}
