/*
 * Builds a country picker from a JSON list in Resources. Pooled buttons are spawned, one per
 * country. A selection sets the main button's text and raises onValueChange with the country's
 * code. A blocker button and the main button close the open list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using System;
using System.Linq;

namespace Fentaza.Framework
{
public class UICountryDropdown : MonoBehaviour 
{
	const string resourcePathName = "countryISO";

	public Button blockerButton;
	public UIButtonDropdown mainButton;
	public UIButtonDropdown subButtonPrefab;
	public RectTransform parentRectTransform;
	public GameObject subButtonScroll;

	List<UIButtonDropdown> subButtons = new List<UIButtonDropdown>();
	List<TTCountry> _countryList;

	bool isShown = false;


	public event Action<string> onValueChange;

	TTCountry _selectedCountry;
	public TTCountry SelectedCountry
	{ 
		get{ return _selectedCountry; }
		set{ 
			_selectedCountry = value; 
			// Runs on every assignment, including the same country, so onValueChange fires each
			// time. A null value throws.
			mainButton.Text = _selectedCountry.Name;

			if (onValueChange != null) onValueChange(_selectedCountry.Code);
		}
	}



	void Awake()
	{
		// Prepares the prefab's pool once. LoadCountry and RecycleAll take and return instances
		// through Spawn and Recycle.
		subButtonPrefab.CreatePool();
		subButtonPrefab.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		isShown = false;

		blockerButton.onClick.AddListener(OnBlockerButtonClick);
		mainButton.onButtonClickEvent += OnMainButtonClick;
	}

	void OnDisable()
	{
		blockerButton.onClick.RemoveListener(OnBlockerButtonClick);
		mainButton.onButtonClickEvent -= OnMainButtonClick;
	}



	public void LoadCountry()
	{
		// Returns buttons from an earlier load first, so reloading does not duplicate the list.
		if (subButtons.Count > 0) RecycleAll();

		// Parses the JSON text asset into TTCountry objects; button order follows the file.
		_countryList = JsonMapper.ToObject<List<TTCountry>>(Resources.Load<TextAsset>(resourcePathName).text);

		for (int i = 0; i < _countryList.Count; i++)
		{
			var subButton = subButtonPrefab.Spawn();
			subButton.gameObject.SetActive(true);
			subButton.transform.SetParent(parentRectTransform);
			subButton.transform.localScale = Vector3.one;
			subButton.onButtonClickEvent += OnSubButtonClick;
			subButtons.Add(subButton);
			subButton.Text = _countryList[i].Name;
		}

		// Picks the first country and raises onValueChange. An empty list throws here.
		SelectedCountry = _countryList[0];

		HideSubButtons();
	}

	public void RecycleAll()
	{
		for (int i = 0; i < subButtons.Count; i++)
		{
			subButtons[i].Recycle();
			// Unsubscribes so a recycled instance spawned again is not wired twice.
			subButtons[i].onButtonClickEvent -= OnSubButtonClick;
		}
		subButtons.Clear();
	}



	void OnBlockerButtonClick()
	{
		if (isShown) HideSubButtons();
	}

	public void OnMainButtonClick(string ansValue)
	{
		// While the list is open, a main-button click is handled like choosing the value it passes
		// in.
		if (isShown)
		{
			OnSubButtonClick(ansValue);
		}
		else
		{
			ShowSubButtons();
		}
	}

	public void OnSubButtonClick(string countryValue)
	{
		// Single needs exactly one country with that name. A missing or duplicated name throws
		// InvalidOperationException.
		SelectedCountry = _countryList.Single(item=> item.Name.Equals(countryValue));

		HideSubButtons();
	}

	public void ShowSubButtons()
	{
		subButtonScroll.SetActive(true);
		blockerButton.gameObject.SetActive(true);
		isShown = true;
	}

	public void HideSubButtons()
	{
		subButtonScroll.SetActive(false);
		blockerButton.gameObject.SetActive(false);
		isShown = false;
	}

}
}
