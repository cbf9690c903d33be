// Stands in for the UniWebView plug-in's component (kept in src/ beside its UniWebViewMessage and UniWebViewEdgeInsets): no page is loaded; Load answers on the next frame with a failed load, and a test or the host plays the page (ReceiveMessage) or the close button (Close).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewOrientation { Portrait }

public class UniWebView : MonoBehaviour
{
	public string url;
	public bool autoShowWhenLoadComplete;
	public bool shown;
	public event Action<UniWebView, bool, string> OnLoadComplete;
	public event Action<UniWebView, UniWebViewMessage> OnReceivedMessage;
	public event Func<UniWebView, bool> OnWebViewShouldClose;
	public event Func<UniWebView, UniWebViewOrientation, UniWebViewEdgeInsets> InsetsForScreenOreitation;
	// The plug-in listens to its own "uniwebview://" scheme from the start; AddUrlScheme adds others.
	private readonly List<string> schemes = new List<string> { "uniwebview" };
	private bool loading;

	public void AddUrlScheme(string scheme)
	{
		schemes.Add(scheme);
	}

	public void SetShowSpinnerWhenLoading(bool show)
	{
	}

	public void ShowToolBar(bool show)
	{
	}

	public void Load()
	{
		loading = true;
	}

	public void Show()
	{
		shown = true;
		if (InsetsForScreenOreitation != null)
		{
			InsetsForScreenOreitation(this, UniWebViewOrientation.Portrait);
		}
	}

	public void Hide()
	{
		shown = false;
	}

	public void ReceiveMessage(string rawMessage)
	{
		var message = new UniWebViewMessage(rawMessage);
		if (schemes.Contains(message.scheme) && OnReceivedMessage != null)
		{
			OnReceivedMessage(this, message);
		}
	}

	public bool Close()
	{
		return OnWebViewShouldClose != null && OnWebViewShouldClose(this);
	}

	void Update()
	{
		if (loading)
		{
			loading = false;
			if (OnLoadComplete != null)
			{
				OnLoadComplete(this, false, "No network: " + url + " was not loaded");
			}
		}
	}
}
