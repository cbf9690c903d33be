using System;

using UnityEngine;


namespace Fentaza.Framework
{
	public class MoreGamesService
	{
		#region Constants

		private const string closeCommand = "closepage";
		private const string openAppCommand = "openapp";
		private const string packageNameKey = "packagename";

		private const string androidURLpath = "http://m.gamestudio.example/moregames-android";
		private const string iosURLpath = "http://m.gamestudio.example/moregames";

		#endregion

		#region Injection

		/// <value>The on more games closed.</value>
		[Inject]
		 public OnMoreGamesClosedSignal onMoreGamesClosedSignal { get; set; }
		#endregion
		

		#region Attributes

		private UniWebView web;
		private bool isLoaded = false;
		private GameObject context = null;

		#endregion

		#region Properties
		private string urlPath {
			get {
				#if UNITY_EDITOR
				return androidURLpath;
				#elif UNITY_IOS
				return iosURLpath;
				#elif UNITY_ANDROID
				return androidURLpath;
				#else
				return androidURLpath;
				#endif
			}
		}
		#endregion

		#region Methods

		#region WebViewListener

		private void OnReceiveWebViewMessage (UniWebView webView, UniWebViewMessage message) {
			string path = message.path;
			if (path != null) {
				switch (path) {
					//hide the webview window and close it
					case closeCommand:
						HideView(webView);
						break;
					
					//query google play to open another app
					case openAppCommand:
						OpenInGooglePlayApp(message.args[packageNameKey]);
						break;
	
					//default handling
					default:
						break;
				}

			}
		}

		private UniWebViewEdgeInsets InsetsForScreenOrientation (UniWebView webView, UniWebViewOrientation orientation) {
			return new UniWebViewEdgeInsets (0, 0, 0, 0);
		}

		private void OnLoadComplete (UniWebView webView, bool success, string errorMessage) {
			
			isLoaded=true;
		}
		
		private bool HandleOnWebViewShouldClose(UniWebView webView)
		{
			if (webView == web) {

				HideView(webView);
				
				return true;
			}
			return false;
		}
		
		#endregion

		#region Init & Destroy

		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init(GameObject context)
		{
			this.context = context;
			if (web == null)
			{
				web = UnityEngine.Object.FindObjectOfType<UniWebView>();
				
				
				// add UniWebView scriptable object into the scene for the first time, since Universal WebView script/scriptable 
				// object will be singleton/auto destroy one, this means that we only can instatiate once
				
				if (web == null)
				{
					GameObject tt = new GameObject("webView");
					tt.transform.SetParent(context.transform);
					web = tt.AddComponent<UniWebView>();
				}
				
			}
			
			// scheme to listen for URL call like "webView-example://topPage"
			web.AddUrlScheme("fentaza");
			
			// set URL to Universal WebView according to the platform
			web.url = urlPath;
			
			// set config
			web.autoShowWhenLoadComplete = true;

			//show the loading spnning
			web.SetShowSpinnerWhenLoading(true);
			
			
		}
		
		// destroy current instance fo UniWebView gameobject
		public void Destroy () {
			if (web != null) {
				DisableListeners()	;
				
				web.Hide ();
				
				UnityEngine.Object.Destroy(web);
				web = null;
			}
			
		}
		#endregion

		#region Show & Hide
		
		/// <summary>
		/// Shows the view.
		/// </summary>
		public void ShowView () {
			
			Init(context);
			
			EnableListeners();
			
			web.Show();
			
			web.Load();
		}
		
		/// <summary>
		/// Hides the view.
		/// </summary>
		/// <param name="webView">Web view.</param>
		public void HideView(UniWebView webView) {
			
			webView.Hide();
			UnityEngine.Object.Destroy(web);
			DisableListeners();
			web = null;
			onMoreGamesClosedSignal.Dispatch();
			
		}
		
		
		private void EnableListeners()
		{
			// set callback here for web view messages posted to Unity
			web.OnReceivedMessage += OnReceiveWebViewMessage;
			
			// set callback here to set insets for showing native UI component in sides of the web view instead of overlapping by web view
			web.InsetsForScreenOreitation += InsetsForScreenOrientation;
			
			web.OnLoadComplete += OnLoadComplete;
			
			web.OnWebViewShouldClose += HandleOnWebViewShouldClose;
		}
		
		private void DisableListeners()
		{
			// set callback here for web view messages posted to Unity
			web.OnReceivedMessage -= OnReceiveWebViewMessage;
			
			// set callback here to set insets for showing native UI component in sides of the web view instead of overlapping by web view
			web.InsetsForScreenOreitation -= InsetsForScreenOrientation;
			
			web.OnLoadComplete -= OnLoadComplete;
			
			web.OnWebViewShouldClose -= HandleOnWebViewShouldClose;
		}
		#endregion

		private void OpenInGooglePlayApp(string packageName)
		{
			string playStoreLink = string.Format("market://details?id={0}", packageName);
			Application.OpenURL(playStoreLink);

		}
		#endregion

	}
}
