/*
 * A dropdown that opens a group of option buttons and shows the chosen option on its main button.
 * It raises onValueChangedEvent only when the displayed text actually changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Fentaza.Framework
{
public class UIDropdown : MonoBehaviour 
{
	public GameObject subButtonGroup;
	public UIButtonDropdown mainButton;
	public UIButtonDropdown defaultValue;
	public Canvas canvas;

	public event ValueChangeHandler onValueChangedEvent;
	public delegate void ValueChangeHandler(string newValue);

	bool _isShown = false;
	string oldStringValue = string.Empty;

	public string dropdownStringValue
	{
		get{ return mainButton.Text; }
		set{
			mainButton.Text = value;

			// Compares with the last raised value. Selecting "A" twice raises the event once.
			if (!value.Equals(oldStringValue))
			{
				oldStringValue = value;
				if (onValueChangedEvent != null) onValueChangedEvent(value);
			}
		}
	}

	bool isShown
	{
		get{ return _isShown; }
		set{ 
			_isShown = value;
			subButtonGroup.SetActive(value);
			// Moves the group to the end of its siblings so it draws above them.
			subButtonGroup.transform.SetAsLastSibling();
		}
	}

	void Awake()
	{
		// oldStringValue is assigned first, so the setter sees no change and raises no event at
		// startup.
		dropdownStringValue = oldStringValue = defaultValue.Text;
	}

	void OnEnable()
	{
		isShown = false;
	}

	public void OnMainButtonPressed()
	{
		isShown = !isShown;
		canvas.enabled = false;
		canvas.enabled = true;
	}

	public void OnSubButtonPressed(UIButtonDropdown buttonDropdown)
	{
		// The options are only clickable while open, so toggling here closes the list.
		isShown = !isShown;
		dropdownStringValue = buttonDropdown.Text;
	}

	public void OnBlockerClicked()
	{
		isShown = !isShown;
	}




}
}
