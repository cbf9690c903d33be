/*
 * Wraps a UI Button and its Text. It re-raises clicks as an event that passes this wrapper, so one
 * handler can tell many buttons apart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
public class UIButton : MonoBehaviour 
{
	public Button button;
	public Text buttonText;

	public event Action<UIButton> onClickedEvent;

	public string text
	{
		get{ return buttonText.text; }
		set{ buttonText.text = value; }
	}



	void OnEnable()
	{
		// Subscribed on enable and removed on disable, so repeated activation does not stack
		// listeners.
		button.onClick.AddListener(OnClick);
	}

	void OnDisable()
	{
		button.onClick.RemoveListener(OnClick);
	}

	void OnClick()
	{
		if (onClickedEvent != null) onClickedEvent(this);
	}



}
}
