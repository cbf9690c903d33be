// Stands in for NGUI's UICamera: the input switches, the current touch, and the point where the host's finger (Press/Drag/Release) sends OnPress/OnDrag/OnClick.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject pressed;
		public bool dragged;
	}

	static readonly List<UICamera> list = new List<UICamera>();
	static MouseOrTouch held;

	public static MouseOrTouch currentTouch;
	public static Camera currentCamera;

	public bool useMouse = true;
	public bool useTouch = true;
	public bool allowMultiTouch = true;

	public static Camera mainCamera { get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; } }

	// The first enabled event camera that takes touches or clicks now; none means a touch goes nowhere.
	static UICamera listening
	{
		get { foreach (UICamera c in list) if (c.useMouse || c.useTouch) return c; return null; }
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// A finger down on go at screen point pos: go gets OnPress(true). False when the input is off or go's button is disabled (its collider off).
	public static bool Press(GameObject go, Vector2 pos)
	{
		UICamera cam = listening;
		if (cam == null || !NGUITools.GetActive(go)) return false;
		foreach (UIButton b in go.GetComponents<UIButton>())
			if (!b.mInteractable) return false;
		held = new MouseOrTouch { pos = pos, pressed = go };
		Notify(cam, held, go, "OnPress", true);
		return true;
	}

	// The held finger moves to pos: the pressed object gets OnDragStart on the first move, then OnDrag with the move.
	public static bool Drag(Vector2 pos)
	{
		UICamera cam = listening;
		if (held == null || cam == null) return false;
		Vector2 delta = pos - held.pos;
		held.pos = pos;
		if (!held.dragged) Notify(cam, held, held.pressed, "OnDragStart", null);
		held.dragged = true;
		Notify(cam, held, held.pressed, "OnDrag", delta);
		return true;
	}

	// The finger lifts: the pressed object gets OnDragEnd after a drag and OnPress(false), then OnClick when the finger did not drag and is still over it (go).
	public static bool Release(GameObject go)
	{
		MouseOrTouch touch = held;
		held = null;
		UICamera cam = listening;
		if (touch == null || cam == null) return false;
		if (touch.dragged) Notify(cam, touch, touch.pressed, "OnDragEnd", null);
		Notify(cam, touch, touch.pressed, "OnPress", false);
		if (go == touch.pressed && !touch.dragged) Notify(cam, touch, go, "OnClick", null);
		return true;
	}

	static void Notify(UICamera cam, MouseOrTouch touch, GameObject go, string message, object arg)
	{
		if (!NGUITools.GetActive(go)) return;
		currentTouch = touch;
		currentCamera = cam.GetComponent<Camera>();
		go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		currentTouch = null;
	}
}
