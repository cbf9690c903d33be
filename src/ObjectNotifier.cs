/*
 * Forwards press, click, double-click, drag and destroy messages to optional Action callbacks, and
 * derives long-press and short-release callbacks in Update. OnPress records the press time and
 * sets the flags; Update then measures real time since that press against the two thresholds.
 */
using UnityEngine;
using System;

public class ObjectNotifier : MonoBehaviour {
    public Action onPressDelegate;
    public Action onLongPressDelegate;
    public Action onReleaseDelegate;
    public Action onShortReleaseDelegate;
    public Action onClickDelegate;
	public Action onDoubleClickDelegate;
    public Action<Vector2> onDragDelegate;
    public Action onDestroyDelegate;

    /// <summary>
    /// Stamped with Time.realtimeSinceStartup, so these timings ignore timeScale.
    /// </summary>
    private float pressTimeStamp = 0f;
    private bool isPressing = false;
    private bool isReleasePending = false;

    public float longPressDuration = 0.2f;
    public float shortReleaseThreshold = 0.2f;

    private void Update() {
        float pressedDuration = Time.realtimeSinceStartup - pressTimeStamp;
        if (isPressing) {
            // Fires once per press because isPressing is then cleared: a press held for 1 s with a
            // 0.2 s threshold fires on the first frame at or past 0.2 s.
            if (pressedDuration >= this.longPressDuration) {
                if (this.onLongPressDelegate != null) {
                    this.onLongPressDelegate();
                }
                isPressing = false;
            }
        } else {
            // This fires once per release that happens within shortReleaseThreshold of the
            // last press time.
            if (isReleasePending && pressedDuration <= this.shortReleaseThreshold) {
                if (this.onShortReleaseDelegate != null) {
                    this.onShortReleaseDelegate();
                }
            }
            // Cleared on every frame without a press, so only the first Update after a release can
            // fire the short release; a release 0.15 s after pressing fires with a 0.2 s
            // threshold, one at 0.3 s does not.
            isReleasePending = false;
        }
    }

    void OnPress(bool isDown) {
        if (isDown) {
            isPressing = true;
            pressTimeStamp = Time.realtimeSinceStartup;
            if (this.onPressDelegate != null) {
                this.onPressDelegate();
            }
        } else {
            // A release before longPressDuration clears isPressing and so cancels the long press.
            isPressing = false;
            isReleasePending = true;
            if (this.onReleaseDelegate != null) {
                this.onReleaseDelegate();
            }
        }
    }

    void OnClick() {
        if (this.onClickDelegate != null) {
            this.onClickDelegate();
        }
    }
    void OnDoubleClick() {
        if (this.onDoubleClickDelegate != null) {
            this.onDoubleClickDelegate();
        }
    }

    void OnDrag(Vector2 delta) {
        if (this.onDragDelegate != null) {
            this.onDragDelegate(delta);
        }
    }

    void OnDestroy() {
        if (onDestroyDelegate != null) {
            onDestroyDelegate();
        }
    }
}
