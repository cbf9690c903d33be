/*
 * Drives the reward screens' top bar from three pieces of state: the current view state, the login
 * flag and the credit count. Setting any of them redraws the buttons, title and credit label as
 * needed. Button and Escape-key back presses are re-raised as plain C# events for whoever owns the
 * screen, while the login button calls UIRewardEvents directly. Listeners are attached on enable
 * and detached on disable, so the bar only reacts while active.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Fentaza.Framework {
	public class TTRewardNavigationHeaderView : MonoBehaviour {
		public Text gameName;
		public Text playerCredits;
		public Button backButton;
		public UIRewardNavigationButton catalogueButton;
		public UIRewardNavigationButton playerProfileButton;
		public UIRewardNavigationButton historyButton;
		public Button loginButton;
		RewardViewState _rewardViewState;
		bool _isLogin;
		int _credits;

		/// <summary>
		/// The setters are write-only and each triggers a redraw. ViewState and LoginState redraw
		/// everything, while Credits redraws only the credit label, the one part that depends on
		/// the count.
		/// </summary>
		public RewardViewState ViewState { 
			set { 
				_rewardViewState = value; 
				Render ();
			}
		}

		public bool LoginState {
			set { 
				_isLogin = value;
				Render ();
			}
		}

		public int Credits {
			set {
				_credits = value;
				RenderPlayerCredits ();
			}
		}

		public event Action OnBackClickedEvent;
		public event Action OnCatalogueClickedEvent;
		public event Action OnPlayerProfileClickedEvent;
		public event Action OnHistoryClickedEvent;

		void OnEnable() {
			backButton.onClick.AddListener (OnBackButtonClicked);
			catalogueButton.OnClickEvent += OnCatalogueButtonClicked;
			playerProfileButton.OnClickEvent += OnPlayerProfileClicked;
			historyButton.OnClickEvent += OnHistoryClicked;
			loginButton.onClick.AddListener (OnLoginClicked);
		}

		void OnDisable() {
			backButton.onClick.RemoveListener (OnBackButtonClicked);
			catalogueButton.OnClickEvent -= OnCatalogueButtonClicked;
			playerProfileButton.OnClickEvent -= OnPlayerProfileClicked;
			historyButton.OnClickEvent -= OnHistoryClicked;
			loginButton.onClick.RemoveListener (OnLoginClicked);
		}

		void OnHistoryClicked ()
		{
			if (this.OnHistoryClickedEvent != null) {
				this.OnHistoryClickedEvent ();
			}
		}

		void OnPlayerProfileClicked ()
		{
			if (this.OnPlayerProfileClickedEvent != null) {
				this.OnPlayerProfileClickedEvent ();
			}
		}

		void OnCatalogueButtonClicked ()
		{
			if (this.OnCatalogueClickedEvent != null) {
				this.OnCatalogueClickedEvent ();
			}
		}

		void OnBackButtonClicked ()
		{
			if (this.OnBackClickedEvent != null) {
				this.OnBackClickedEvent ();
			}
		}

		void OnLoginClicked ()
		{
			UIRewardEvents.OnLoginClick ();
		}

		public void Render() {
			RenderButtons ();
			RenderGameName ();
			RenderPlayerCredits ();
		}

		void RenderPlayerCredits() {
			// Credits are hidden when logged out, and also in the Survey and Claim states. For
			// example, when logged in on Catalogue with 250 credits, the label shows "250".
			if (!_isLogin) {
				playerCredits.gameObject.SetActive (false);
				return;
			}
			switch (_rewardViewState) {
			case RewardViewState.Survey:
			case RewardViewState.Claim:
				playerCredits.gameObject.SetActive (false);
				break;
			default:
				playerCredits.gameObject.SetActive (true);
				playerCredits.text = _credits.ToString ();
				break;
			}
		}

		void RenderGameName() {
			switch (_rewardViewState) {
			case  RewardViewState.Redeem:
			case RewardViewState.Survey:
			case RewardViewState.Claim:
			case RewardViewState.Address:
			{
				gameName.gameObject.SetActive (true);
				// The title is the enum member's name, so in the Address state it reads "Address";
				// all other states hide the title.
				gameName.text = _rewardViewState.ToString ();
				break;
			}
			default:
				gameName.gameObject.SetActive (false);
				break;
			}
		}

		void RenderButtons() {
			// First every tab is reset to a base state, InActive when logged in and Unused when
			// logged out. The login button is shown only when logged out. The switch below then
			// overrides that base.
			if (_isLogin) {
				catalogueButton.State = UIRewardNavigationButton.ButtonState.InActive;
				playerProfileButton.State = UIRewardNavigationButton.ButtonState.InActive;
				historyButton.State = UIRewardNavigationButton.ButtonState.InActive;
				loginButton.gameObject.SetActive (false);
			} else {
				catalogueButton.State = UIRewardNavigationButton.ButtonState.Unused;
				playerProfileButton.State = UIRewardNavigationButton.ButtonState.Unused;
				historyButton.State = UIRewardNavigationButton.ButtonState.Unused;
				loginButton.gameObject.SetActive (true);
			}
			switch (_rewardViewState) {
			case RewardViewState.Catalogue:
				{
					// Catalogue is highlighted even when logged out, unlike the profile and
					// history tabs, which become Active only for a logged-in player.
					catalogueButton.State = UIRewardNavigationButton.ButtonState.Active;
					break;
				}
			case RewardViewState.PlayerProfile:
				{
					if (_isLogin) {
						playerProfileButton.State = UIRewardNavigationButton.ButtonState.Active;
					}
					break;
				}
			case RewardViewState.History:
				{
					if (_isLogin) {
						historyButton.State = UIRewardNavigationButton.ButtonState.Active;
					}
					break;
				}
			case RewardViewState.Redeem:
			case RewardViewState.Survey:
			case RewardViewState.Claim:
			case RewardViewState.Address:
				{
					// During the redeem, survey, claim and address steps, all three tabs are
					// Unused whatever the login state.
					catalogueButton.State = UIRewardNavigationButton.ButtonState.Unused;
					playerProfileButton.State = UIRewardNavigationButton.ButtonState.Unused;
					historyButton.State = UIRewardNavigationButton.ButtonState.Unused;
					break;
				}
			}
		}
		void Update() {
			// The Escape key, which Unity also reports for the Android back button, acts as the
			// back button, but only while FentazaSDK.IsFentazaShown is true.
			if (FentazaSDK.IsFentazaShown && Input.GetKeyDown (KeyCode.Escape)) {
				this.OnBackButtonClicked ();
			}
		}
	}
}
