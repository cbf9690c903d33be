using Fentaza.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The SDK's screens as TTNavigationController loads them from Resources: uGUI objects with the parts their views bind (blank images).
	public static partial class Boot
	{
		static void BuildSdkViews()
		{
			GameObject alert = SdkScreen("Modals/Notification/TT Alert");
			TTAlertView alertView = alert.AddComponent<TTAlertView>();
			alertView.messageText = UiText(alert, "Message");
			alertView.OKbutton = UiButton(alert, "BtnOK", "OK");

			GameObject loading = SdkScreen("Modals/Notification/TT Loading");
			loading.AddComponent<TTLoadingView>().loadingText = UiText(loading, "Message");

			GameObject toast = SdkScreen("Modals/Notification/TT Toast");
			TTToastView toastView = toast.AddComponent<TTToastView>();
			toastView.button = toast.AddComponent<Button>();
			toastView.messageText = UiText(toast, "Message");
		}

		// A screen's root: a RectTransform the controller stretches, and the CanvasGroup it locks.
		static GameObject SdkScreen(string path)
		{
			GameObject screen = Build.Resource(path);
			screen.AddComponent<RectTransform>();
			screen.AddComponent<CanvasGroup>();
			return screen;
		}

		static Text UiText(GameObject parent, string name, string text = "")
		{
			Text t = Build.Child<Text>(parent, name);
			t.text = text;
			return t;
		}

		static Button UiButton(GameObject parent, string name, string text)
		{
			Button button = Build.Child<Button>(parent, name);
			UiText(button.gameObject, "Text", text);
			return button;
		}
	}
}
