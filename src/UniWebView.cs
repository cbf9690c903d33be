// Stands in for the UniWebView plug-in (a native web view; it lives here beside the plug-in's message and insets types it names): with no network a page never loads and the view reports a failed load.
using System;
using UnityEngine;

public enum UniWebViewOrientation
{
	Portrait,
	LandScape
}

public class UniWebView : MonoBehaviour
{
	public string url;
	public bool autoShowWhenLoadComplete;

	public event Action<UniWebView, bool, string> OnLoadComplete;
	public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;
	public event Func<UniWebView, bool> OnWebViewShouldClose;
	public event Func<UniWebView, UniWebViewOrientation, UniWebViewEdgeInsets> InsetsForScreenOreitation;

	public void AddUrlScheme(string scheme)
	{
	}

	public void SetShowSpinnerWhenLoading(bool show)
	{
	}

	public void ShowToolBar(bool animate)
	{
	}

	public void Load()
	{
		if (OnLoadComplete != null)
			OnLoadComplete(this, false, "No network: " + url);
	}

	public void Show()
	{
	}

	public void Hide()
	{
	}
}
