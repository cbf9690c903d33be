/*
 * Opens a full-screen web page in a UniWebView when its button is clicked. ButtonClick runs Init,
 * which finds or adds the view and configures it. It then runs LoadWebView, which attaches the
 * handlers, loads and shows the page and blocks UI input. The page closes when it sends the close
 * message or when the view asks to close. CloseWebView reverses the setup: it hides and destroys
 * the view, detaches the handlers, clears the field so the next click builds a new view, and
 * unblocks input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreGamesFentaza : MonoBehaviour {
	/// <summary>
	/// Message path the page sends to ask for closing.
	/// </summary>
	private const string 			closeCommand = "closepage";
	private const string 			androidURLpath = "http://m.games.example/moregames-android";
	private const string 			iosURLpath = "http://m.games.example/moregames";
	
	private UniWebView 				web;
	
	private bool isLoaded 			= false;
	private bool isListenerSet		= false;
	
	private string urlPath {
		get {
			return androidURLpath;
		}
	}   

	public void ButtonClick() {
		StartCoroutine(LoadSequence());
	}
	
	#region WebView events
	void OnReceiveWebViewMessage(UniWebView webView, UniWebViewMessage message) {
        if (string.Equals(message.path, closeCommand)) {
			CloseWebView(webView);
        }
    }
	
	/// <summary>
	/// Both orientations get zero insets, so the view fills the screen.
	/// </summary>
	UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation) {
        if (orientation == UniWebViewOrientation.Portrait) {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        } else {
            return new UniWebViewEdgeInsets(0, 0, 0, 0);
        }
    }
	
	void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
	}
	#endregion
	
	#region helper
	bool HandleOnWebViewShouldClose(UniWebView webView) {
		Debug.Log("Cancel Close");
		// Closes only the view this component opened, and returns true only for that view.
		if (webView == web) {
			CloseWebView(webView);			
			
			return true;
		}

		return false;
	}
	
	IEnumerator LoadSequence() {
		yield return StartCoroutine(Init());
		yield return StartCoroutine(LoadWebView());
	}
	
	IEnumerator Init() {
		// Polls every 0.1 s until a web view exists, reusing a component already on the object
		// before adding one.
		while (web == null) {
			web = GetComponent<UniWebView>();
			if (web == null) {
				web = gameObject.AddComponent<UniWebView>();
			}
			yield return new WaitForSeconds(0.1f);
		}
		
		web.url = urlPath;
		web.autoShowWhenLoadComplete = true;
		web.SetShowSpinnerWhenLoading(true);
	}
	
	IEnumerator LoadWebView() {
		EnableListeners(web);

		web.Load();
		UIController.Instance.BlockInput();
		web.Show();
		web.ShowToolBar(true);
		
		yield return null;
	}
	
	void CloseWebView(UniWebView webView) {
		webView.Hide();
		Destroy(webView);
		
		DisableListeners(webView);
		web = null;
		
		UIController.Instance.UnblockInput();
	}
	
	void DestroyWebView() {
		if (web != null) {
			web.Hide();
			Destroy(web);
			web = null;
		}
	}
	
	void EnableListeners(UniWebView webView) {
		webView.OnReceivedMessage += OnReceiveWebViewMessage;
		webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		webView.OnLoadComplete += OnLoadComplete;					
		webView.OnWebViewShouldClose += HandleOnWebViewShouldClose;	
	}
	
	void DisableListeners(UniWebView webView) {
		webView.OnReceivedMessage 	-= OnReceiveWebViewMessage;
		webView.InsetsForScreenOreitation 	-= InsetsForScreenOreitation;
		webView.OnLoadComplete 		-= OnLoadComplete;					
		webView.OnWebViewShouldClose -= HandleOnWebViewShouldClose;		
	}
	#endregion
}
