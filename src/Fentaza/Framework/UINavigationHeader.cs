/*
 * A header with a title text and a back button. Back clicks are raised through OnBackButtonClick
 * while the header is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Fentaza.Framework
{
public class UINavigationHeader : MonoBehaviour 
{
	public Text titleText;
	/// <summary>
	/// Only SetTitle writes to titleText in this code.
	/// </summary>
	public string title = "Title";

	Button buttonBack;

	public event Action OnBackButtonClick;



	void Awake()
	{
		// Uses the first Button found on this object or its children. Without one, OnEnable
		// throws.
		buttonBack = GetComponentInChildren<Button>();
	}

	void OnEnable() {
		buttonBack.onClick.AddListener(OnButtonBackClicked);
	}

	void OnDisable() {
		buttonBack.onClick.RemoveListener(OnButtonBackClicked);
	}

	public void SetTitle(string value)
	{
		titleText.text = value;
	}

	void OnButtonBackClicked()
	{
		if (OnBackButtonClick != null) OnBackButtonClick();
	}
}
}
