/*
 * Runs a quick-time event passed by swiping back and forth horizontally at least threshold times.
 * Starting it shows the UI, disables player control and adds a drag listener to the MainInput
 * object. Ending it removes and destroys that listener, re-enables control, recycles the UI and
 * reports pass or fail.
 */
using UnityEngine;

public class SwipeQTE : QTE {
	public GameObject qteUI;
	public int threshold;
	public float swipeThreshold;

	UIEventListener listener;
	GameObject _qteUI;
	int swipeCounter;
	float sumDelta;
	float lastSign;

	protected override void OnStart () {
		_qteUI = UIController.Instance.Show(qteUI);

		PlayerControl ctrl = GameController.Instance.player.GetComponent<PlayerControl>();
		if(ctrl != null) ctrl.Disable();

		var mainInput = GameObject.FindGameObjectWithTag("MainInput");
		listener = mainInput.AddComponent<UIEventListener>();
		listener.onDrag += RegisterSwipe;

		swipeCounter = 0;
		sumDelta = 0;
	}

	protected override void OnEnd () {
		listener.onDrag -= RegisterSwipe;
		Object.Destroy(listener);

		PlayerControl ctrl = GameController.Instance.player.GetComponent<PlayerControl>();
		if(ctrl != null) ctrl.Enable();

		if(_qteUI != null) _qteUI.Recycle();

		result = swipeCounter >= threshold;
	}

	void RegisterSwipe(GameObject go, Vector2 delta) {
		sumDelta += delta.x;
		var sign = Mathf.Sign(sumDelta);

		// Drag x-deltas accumulate, and a swipe counts when the total's sign flips and its size
		// reaches swipeThreshold. With 10, drags of -4 then -7 total -11 and count once. The total
		// is never reset, so the next swipe needs a +21 drag to reach +10.
		if(lastSign != sign && Mathf.Abs(sumDelta) >= swipeThreshold) { 
			swipeCounter++;
			lastSign = sign;
		}

		if(swipeCounter >= threshold) EndQTE();

		Debug.Log(lastSign + " " + sumDelta + " " + swipeCounter);
	}
}
