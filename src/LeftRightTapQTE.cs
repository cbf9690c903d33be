/*
 * Runs a quick-time event that passes when taps alternate between the left and right halves of the
 * screen at least threshold times. Starting it shows the optional UI, disables player control and
 * listens to presses on that UI. Without that UI it listens on the object tagged MainInput. Ending
 * it unsubscribes, re-enables control, recycles the UI and stores whether the count reached
 * threshold.
 */
using UnityEngine;

public class LeftRightTapQTE : QTE {
	public GameObject qteUI;
	public int threshold;

	UIEventListener listener;
	GameObject _qteUI;
	int tapCounter;
	float lastSign;

	protected override void OnStart () {
		if(qteUI) _qteUI = UIController.Instance.Show(qteUI);

		PlayerControl ctrl = GameController.Instance.player.GetComponent<PlayerControl>();
		if(ctrl != null) ctrl.Disable();

		if(_qteUI != null) {
			listener = _qteUI.GetComponentInChildren<UIEventListener>();
			listener.onPress += RegisterTap;
		}
		else {
			var mainInput = GameObject.FindGameObjectWithTag("MainInput");
			listener = mainInput.GetComponent<UIEventListener>();
			listener.onPress += RegisterTap;
		}

		tapCounter = 0;
	}

	protected override void OnEnd () {
		listener.onPress -= RegisterTap;

		PlayerControl ctrl = GameController.Instance.player.GetComponent<PlayerControl>();
		if(ctrl != null) ctrl.Enable();

		if(_qteUI != null) _qteUI.Recycle();

		result = tapCounter >= threshold;
	}

	void RegisterTap(GameObject go, bool isDown) {
		if(isDown) {
			var pos = UICamera.currentTouch.pos;
			// The sign is -1 left of centre and +1 otherwise. A tap counts only when it lands on
			// the other side from the previous one, so left, left, right adds two from a fresh
			// start.
			var sign = Mathf.Sign(pos.x - Screen.width * 0.5f);

			if(lastSign != sign) tapCounter++;
			lastSign = sign;

			if(tapCounter >= threshold) EndQTE();
		}	
	}
}
