// Stands in for NGUI's controls and event plumbing (EventDelegate, UIButton, UIToggle, UISlider, UIGrid, UIEventListener, UIForwardEvents, UICenterOnClick, UISpriteAnimation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

// A method of a target behaviour called by name with fixed arguments (as an inspector wires it), or a callback.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public Object[] parameters = new Object[0];
	Callback callback;

	EventDelegate() { }
	public EventDelegate(Callback call) { callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName, params Object[] parameters)
	{
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters;
	}

	public void Execute()
	{
		if (callback != null) { callback(); return; }
		if (target == null || methodName == null) return;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == methodName && m.GetParameters().Length == parameters.Length)
				{
					m.Invoke(target, Arguments(m.GetParameters()));
					return;
				}
		Debug.LogError("EventDelegate: " + target.GetType() + " has no method " + methodName);
	}

	// A parameter that is a control while the method takes a value is bound to the control's value (as the inspector binds a toggle's "value").
	object[] Arguments(ParameterInfo[] ps)
	{
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			Object p = parameters[i];
			args[i] = p == null || ps[i].ParameterType.IsInstanceOfType(p) ? p : p.GetType().GetProperty("value").GetValue(p);
		}
		return args;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Disabled }
	protected State mState = State.Normal;
	public void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	[SerializeField] internal bool mInteractable = true;

	public bool isEnabled
	{
		get { return enabled && mInteractable; }
		set { mInteractable = value; SetState(value ? State.Normal : State.Disabled, false); }
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : UIWidgetContainer
{
	static readonly List<UIToggle> active = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive, mStarted;

	// Before Start the value is only the starting state; after, a change turns off the rest of the group and fires onChange.
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { if (mStarted) Set(value); else startsActive = value; }
	}

	void OnEnable() { active.Add(this); }
	void OnDisable() { active.Remove(this); }

	void Start()
	{
		mIsActive = startsActive;
		mStarted = true;
	}

	void OnClick()
	{
		if (enabled && !(value && group != 0)) value = !value;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in active.ToArray())
				if (t != this && t.group == group) t.value = false;
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UISlider : UIProgressBar { }

// Lays its active children out in cells, row by row (or column by column), optionally sorted by name.
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow) Reposition();
	}

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> items = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf) items.Add(transform.GetChild(i));
		if (sorted) items.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform t in items)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}

	public IEnumerator SpringOutChildren()
	{
		Reposition();
		yield return null;
	}
}

public class UICenterOnClick : MonoBehaviour
{
	public void ReCenter() { }
}

public class UISpriteAnimation : MonoBehaviour
{
	public bool isPlaying { get; private set; }
	public void Play() { isPlaying = true; }
}

// Receives the camera's events on this object and hands them to the delegates, with this object as the sender.
public class UIEventListener : MonoBehaviour
{
	public Action<GameObject> onClick;
	public Action<GameObject, bool> onPress;
	public Action<GameObject, Vector2> onDrag;
	public Action<GameObject> onDragOver;
	public Action<GameObject> onDragOut;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDragOver(GameObject go) { if (onDragOver != null) onDragOver(gameObject); }
	void OnDragOut(GameObject go) { if (onDragOut != null) onDragOut(gameObject); }
}

// Passes the camera's events on to another object.
public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;

	void OnClick() { Forward("OnClick", null); }
	void OnPress(bool isPressed) { Forward("OnPress", isPressed); }
	void OnDrag(Vector2 delta) { Forward("OnDrag", delta); }

	void Forward(string message, object arg)
	{
		if (NGUITools.GetActive(target)) target.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
