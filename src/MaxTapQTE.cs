/*
 * Runs a quick-time event whose result is a fill level from 0 to 1. Each click on the collider in
 * the shown UI adds increase, and a coroutine drains decay per second after every frame. The UI
 * hears of both changes by message. Ending stops the drain, removes and destroys the added
 * listener, recycles the UI and reports the level. With endWhenFull set, reaching 1 ends the event
 * early.
 */
using UnityEngine;
using System.Collections;

public class MaxTapQTE : QTE {
	public GameObject qteUI;
	public float decay;
	public float increase;
	public bool endWhenFull;

	UIEventListener listener;
	GameObject _qteUI;
	float tapCounter;

	System.Collections.IEnumerator routine;

	protected override void OnStart () {
		_qteUI = UIController.Instance.Show(qteUI);
		var box = _qteUI.GetComponentInChildren<BoxCollider>();
		listener = box.gameObject.AddComponent<UIEventListener>();
		listener.onClick += RegisterTap;

		tapCounter = 0;

		routine = Update();
		Coroutiner.StartCoroutineDelegate(routine);
	}

	protected override void OnEnd () {
		if(routine != null) {
			Coroutiner.StopCoroutineDelegate(routine);
			routine = null;
		}

		listener.onClick -= RegisterTap;
		Object.Destroy(listener);

		if(_qteUI != null) _qteUI.Recycle();

		result = tapCounter;
	}

	void RegisterTap(GameObject go) {
		// Clamped so the level never overshoots: with increase 0.3 and no decay, four clicks give
		// 1 rather than 1.2.
		tapCounter = Mathf.Clamp01(tapCounter + increase);

		if(_qteUI != null) _qteUI.SendMessage("RegisterTap", tapCounter, SendMessageOptions.DontRequireReceiver);

		if(endWhenFull && tapCounter >= 1) EndQTE();
	}

	/// <summary>
	/// Used only as the coroutine started in OnStart, and it loops until OnEnd stops it.
	/// </summary>
	System.Collections.IEnumerator Update() {
		while(true) {
			yield return new WaitForEndOfFrame();

			tapCounter = Mathf.Clamp01(tapCounter - decay * Time.deltaTime);

			if(_qteUI != null) _qteUI.SendMessage("UpdateCounter", tapCounter, SendMessageOptions.DontRequireReceiver);
		}
	}
}
