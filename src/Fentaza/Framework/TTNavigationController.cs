/*
 * Manages the on-screen UI under this transform: one full-screen view at a time, one modal layered
 * above it, and alert, loading and toast pop-ups above both. Each screen is a prefab loaded from
 * Resources on its first request, then cached in its own field and reactivated on later requests.
 * Showing a modal blocks input to the current view through its CanvasGroup, while pop-ups block
 * input to both view and modal until they are hidden. The isBusy and isAlertActive flags decide
 * what HideView does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Fentaza.Framework
{
	public class TTNavigationController : MonoBehaviour, ITTNavigationController
	{
		private GameObject goSocialLoginModal;
		private GameObject goLoginFentazaModal;
		private GameObject goSignUpFentazaModal;
		private GameObject goForgotPasswordModal;
		private GameObject goResetPasswordModal;
		private GameObject goLoginSuccessModal;
		private GameObject goCheckUserEmailModal;
		private GameObject goStartMatchModal;
		private GameObject goMatchSentModal;
		private GameObject goAcceptMatchModal;
		private GameObject goArchiveMatchModal;
		private GameObject goEndMatchModal;
		private GameObject goRewardView;
		private GameObject goNotificationView;
		private GameObject goLeaderboardView;
		private GameObject goAlertView;
		private GameObject goLoadingView;
		private GameObject goToastView;

		/// <summary>
		/// Only views and modals go into these lists, so DisableAllViews and DisableAllModals leave
		/// the alert, loading and toast objects alone.
		/// </summary>
		private List<GameObject> goViews = new List<GameObject>();
		private List<GameObject> goModals = new List<GameObject>();

		/// <summary>
		/// These are the CanvasGroups of the view and modal shown last, used to toggle input and
		/// fade. DisableAllViews clears the view one.
		/// </summary>
		private CanvasGroup currentViewCanvasGroup;
		private CanvasGroup currentModalCanvasGroup;
		/// <summary>
		/// Holds the most recent hide tween, so SetModal can finish it before showing a new modal.
		/// </summary>
		private Sequence modalHideSequence;

		private TTLoginModal activeLoginModal;

		/// <summary>
		/// Set by ShowLoading and cleared by HideLoading. While it is true, HideView does nothing.
		/// </summary>
		private bool isBusy;
		private bool isAlertActive;

		private TTViewType _activeView;

		public bool IsViewBusy
		{
			get { return isBusy; }
		}

		/// <summary>
		/// Values other than the three listed load nothing and hide nothing, yet still become
		/// ActiveView.
		/// </summary>
		public void ShowView(TTViewType view)
		{
			switch (view)
			{
				case TTViewType.REWARD:
					SetView(ref goRewardView, "Views/TT Reward");
					break;
				case TTViewType.NOTIFICATION:
					SetView(ref goNotificationView, "Views/TT Notification");
					break;
				case TTViewType.LEADERBOARD:
					SetView(ref goLeaderboardView, "Views/TT Leaderboard");
					break;
			}

			// Must come after the switch, because SetView calls DisableAllViews, which resets
			// ActiveView to IDLE.
			ActiveView = view;
		}

		public void ShowMatchModal(TTMatchModal modal, TTMatchModel matchModel)
		{
			switch (modal)
			{
				case TTMatchModal.START_MATCH:
					SetMatchModal(ref goStartMatchModal, "Modals/Match/TT Start Match", matchModel);
					break;
				case TTMatchModal.MATCH_SENT:
					SetMatchModal(ref goMatchSentModal, "Modals/Match/TT Match Sent", matchModel);
					break;
				case TTMatchModal.PLAY_MATCH:
					SetMatchModal(ref goAcceptMatchModal, "Modals/Match/TT Play Match", matchModel);
					break;
				case TTMatchModal.ARCHIVE_MATCH:
					SetMatchModal(ref goArchiveMatchModal, "Modals/Match/TT Archive Match", matchModel);
					break;
				case TTMatchModal.END_MATCH:
					SetMatchModal(ref goEndMatchModal, "Modals/Match/TT End Match", matchModel);
					break;
			}
		}

		/// <summary>
		/// LastLoginModal takes the modal shown before this call. On the first call it holds the
		/// enum's default value.
		/// </summary>
		public void ShowLoginModal(TTLoginModal modal)
		{
			LastLoginModal = activeLoginModal;

			activeLoginModal = modal;
			switch (modal)
			{
				case TTLoginModal.SOCIAL_LOGIN:
					SetModal(ref goSocialLoginModal, "Modals/Authentication/TT Social Login");
					break;
				case TTLoginModal.CHECK_USER:
					SetModal(ref goCheckUserEmailModal, "Modals/Authentication/TT Insert Email");
					break;
				case TTLoginModal.LOGIN_FENTAZA:
					SetModal(ref goLoginFentazaModal, "Modals/Authentication/TT Login Fentaza");
					break;
				case TTLoginModal.SIGNUP_FENTAZA:
					SetModal(ref goSignUpFentazaModal, "Modals/Authentication/TT SignUp Fentaza");
					break;
				case TTLoginModal.FORGOT_PASSWORD:
					SetModal(ref goForgotPasswordModal, "Modals/Authentication/TT Request Code");
					break;
				case TTLoginModal.RESET_PASSWORD:
					SetModal(ref goResetPasswordModal, "Modals/Authentication/TT Reset Password");
					break;
				case TTLoginModal.LOGIN_SUCCESS:
					SetModal(ref goLoginSuccessModal, "Modals/Authentication/TT Login Success");
					break;
			}
		}

		/// <summary>
		/// View input is restored at once, then the modal fades to alpha 0 over 0.15 s.
		/// </summary>
		public void HideModal()
		{
			if (currentViewCanvasGroup != null)
			{
				currentViewCanvasGroup.interactable = true;
			}
			if (currentModalCanvasGroup != null)
			{
				Sequence mySequence = DOTween.Sequence();
				modalHideSequence = mySequence;
				mySequence.Append(currentModalCanvasGroup.DOFade(0, 0.15f));
				// Duration(true), read after the Append, is 0.15, so the scale to 1.5x runs
				// alongside the fade. OnComplete deactivates the modals and resets alpha and
				// scale, so the cached modal appears normally when reused.
				mySequence.Join(currentModalCanvasGroup.transform.DOScale(Vector3.one * 1.5f, mySequence.Duration(true))).OnComplete(delegate
				{
					DisableAllModals();
					currentModalCanvasGroup.alpha = 1;
					currentModalCanvasGroup.transform.localScale = Vector3.one;
				});
			}
		}

		/// <summary>
		/// Works as a back action. It is ignored during loading; if an alert is up it closes only
		/// the alert; otherwise it hides the modal and all views, leaving ActiveView as IDLE.
		/// </summary>
		public void HideView()
		{
			if (isBusy)
			{
				return;
			}
			if (isAlertActive)
			{
				HideAlert();
				return;
			}
			HideModal();
			DisableAllViews();
		}

		/// <summary>
		/// The OK handler hides the alert before calling OnOK. Because of that order, an OnOK that
		/// shows another alert leaves the new one visible.
		/// </summary>
		public void ShowAlert(string message, Action OnOK)
		{
			isAlertActive = true;
			SetPopUp(ref goAlertView, "Modals/Notification/TT Alert");
			TTAlertView view = goAlertView.GetComponent<TTAlertView>();
			view.SetMessage(message);
			view.onOK = delegate
			{
				HideAlert();
				if (OnOK != null)
				{
					OnOK();
				}
			};
		}

		/// <summary>
		/// No count is kept, so one HideLoading call clears isBusy however many ShowLoading calls
		/// came before it.
		/// </summary>
		public void ShowLoading(string message)
		{
			isBusy = true;
			SetPopUp(ref goLoadingView, "Modals/Notification/TT Loading");
			TTLoadingView view = goLoadingView.GetComponent<TTLoadingView>();
			view.SetMessage(message);
		}

		public void HideLoading()
		{
			isBusy = false;
			HidePopUp(ref goLoadingView);
		}

		public bool EnableCurrentViewModal
		{
			set
			{
				if (currentViewCanvasGroup != null)
				{
					currentViewCanvasGroup.interactable = value;
				}
				if (currentModalCanvasGroup != null)
				{
					currentModalCanvasGroup.interactable = value;
				}
			}
		}

		/// <summary>
		/// The coroutine runs on this MonoBehaviour, so deactivating or destroying the controller
		/// stops the toast sequence.
		/// </summary>
		public void ShowToast(List<string> messages, Action OnClick)
		{
			StartCoroutine(ShowToastMessage(messages, OnClick));
		}

		public TTLoginModal LastLoginModal
		{
			get;
			private set;
		}

		public TTViewType ActiveView
		{
			get { return _activeView; }
			private set { _activeView = value; }
		}

		/// <summary>
		/// Newly instantiated views are added to goViews. The RectTransform reset sets anchors to
		/// 0..1 and offsets to zero, stretching the view over its parent, and resets scale to 1.
		/// </summary>
		private void SetView(ref GameObject go, string resourcesPathName)
		{
			DisableAllViews();

			if (!go)
			{
				go = UnityEngine.Object.Instantiate(Resources.Load(resourcesPathName, typeof(GameObject))) as GameObject;
				go.transform.SetParent(transform);
				goViews.Add(go);
			}
			else
			{
				go.SetActive(true);
			}

			RectTransform rectTransform = go.GetComponent<RectTransform>();
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.localScale = Vector3.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;

			currentViewCanvasGroup = go.GetComponent<CanvasGroup>();
		}

		private void DisableAllViews()
		{
			for (int x = 0; x < goViews.Count; x++)
			{
				goViews[x].SetActive(false);
			}
			if (currentViewCanvasGroup != null)
			{
				currentViewCanvasGroup = null;
			}

			ActiveView = TTViewType.IDLE;
		}

		/// <summary>
		/// The prefab must carry a TTMatchModalView. The data is set on every call, so a reused
		/// modal shows the new match.
		/// </summary>
		private void SetMatchModal(ref GameObject go, string resourcesPathName, TTMatchModel matchModel)
		{
			SetModal(ref go, resourcesPathName);
			TTMatchModalView view = go.GetComponent<TTMatchModalView>();
			view.SetData(matchModel);
		}

		/// <summary>
		/// Kill(true) completes a pending hide tween immediately, firing its OnComplete now
		/// (deactivating modals and resetting alpha and scale) rather than later, when it would
		/// hide the modal shown here.
		/// </summary>
		private void SetModal(ref GameObject go, string resourcesPathName)
		{
			if (currentViewCanvasGroup != null)
			{
				currentViewCanvasGroup.interactable = false;
			}

			if (modalHideSequence != null && modalHideSequence.IsActive())
			{
				modalHideSequence.Kill(true);
			}
			modalHideSequence = null;

			DisableAllModals();

			if (!go)
			{
				go = UnityEngine.Object.Instantiate(Resources.Load(resourcesPathName, typeof(GameObject))) as GameObject;
				// SetParent(transform, false) keeps the prefab's local values, unlike views and
				// pop-ups, which keep their world position.
				go.transform.SetParent(transform, false);
				goModals.Add(go);
			}
			else
			{
				go.SetActive(true);
			}
			RectTransform rectTransform = go.GetComponent<RectTransform>();
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.localScale = Vector3.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;

			// Last sibling is drawn on top of the views.
			go.transform.SetAsLastSibling();

			currentModalCanvasGroup = go.GetComponent<CanvasGroup>();
		}

		private void DisableAllModals()
		{
			for (int x = 0; x < goModals.Count; x++)
			{
				goModals[x].SetActive(false);
			}
		}

		/// <summary>
		/// Pop-ups turn off input on both the current view and the modal. They are kept out of the
		/// lists and drawn as the last sibling.
		/// </summary>
		private void SetPopUp(ref GameObject go, string resourcesPathName)
		{
			EnableCurrentViewModal = false;
			if (!go)
			{
				go = UnityEngine.Object.Instantiate(Resources.Load(resourcesPathName, typeof(GameObject))) as GameObject;
				go.transform.SetParent(transform);
			}
			else
			{
				go.SetActive(true);
			}

			RectTransform rectTransform = go.GetComponent<RectTransform>();
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.localScale = Vector3.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			go.transform.SetAsLastSibling();
		}

		/// <summary>
		/// Turns input back on for the view and the modal without checking whether another pop-up
		/// is still visible.
		/// </summary>
		private void HidePopUp(ref GameObject go)
		{
			go.SetActive(false);
			EnableCurrentViewModal = true;
		}

		private void HideAlert()
		{
			isAlertActive = false;
			HidePopUp(ref goAlertView);
		}

		/// <summary>
		/// For each message the sequence is fade in for 0.3 s, wait TOAST_TIMEOUT_SECOND, then fade
		/// out for 0.3 s. With two messages and a 2 s timeout, the toast hides after about 5.2 s.
		/// With an empty list it shows and hides in the same frame.
		/// </summary>
		private IEnumerator ShowToastMessage(List<string> message, Action OnClick)
		{
			SetToastObject();

			TTToastView view = goToastView.GetComponent<TTToastView>();
			// The click handler is attached only when one is given and ENABLE_TOAST_CLICK is set.
			if (OnClick != null && FentazaPlatformSettings.ENABLE_TOAST_CLICK)
			{
				view.onClicked = OnClick;
			}
			CanvasGroup canvasGroup = goToastView.GetComponent<CanvasGroup>();

			for (int i = 0; i < message.Count; i++)
			{
				view.SetMessage(message[i]);
				yield return StartCoroutine(UIAnimation.FadeIn(canvasGroup, 0.3f));

				yield return new WaitForSeconds(FentazaPlatformSettings.TOAST_TIMEOUT_SECOND);

				yield return StartCoroutine(UIAnimation.FadeOut(canvasGroup, 0.3f));
			}

			HideToastObject();
		}

		/// <summary>
		/// Uses the same layout steps as SetPopUp but leaves input enabled, so the toast does not
		/// block the screen under it.
		/// </summary>
		private void SetToastObject()
		{
			if (!goToastView)
			{
				goToastView = UnityEngine.Object.Instantiate(Resources.Load("Modals/Notification/TT Toast", typeof(GameObject))) as GameObject;
				goToastView.transform.SetParent(transform);
			}
			else
			{
				goToastView.SetActive(true);
			}

			RectTransform rectTransform = goToastView.GetComponent<RectTransform>();
			rectTransform.offsetMax = Vector2.zero;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.localScale = Vector3.one;
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			goToastView.transform.SetAsLastSibling();
		}

		private void HideToastObject()
		{
			goToastView.SetActive(false);
		}

		/// <summary>
		/// Destroys every cached screen and empties both lists. Once destroyed, the cached fields
		/// test false under Unity's null check, so the next Show call instantiates each prefab
		/// again.
		/// </summary>
		public void DestroyViewsAndModals()
		{
			for (int x = 0; x < goViews.Count; x++) {
				UnityEngine.Object.Destroy(goViews[x]);
			}
			goViews.Clear();
			for (int x = 0; x < goModals.Count; x++) {
				UnityEngine.Object.Destroy(goModals[x]);
			}
			goModals.Clear();

			if (goAlertView != null)
			{
				UnityEngine.Object.Destroy(goAlertView);
			}

			if (goToastView != null)
			{
				UnityEngine.Object.Destroy(goToastView);
			}

			if (goLoadingView != null)
			{
				UnityEngine.Object.Destroy(goLoadingView);
			}
		}
	}
}
