/*
 * Root reward view that works as a screen state machine. Setting ViewState updates the navigation
 * header, refreshes credits and login state, and loads the matching content card, while each GoTo
 * method also sets OnBackButton to what the header's back button does from that screen. Navigation
 * comes from header clicks and from static UIRewardEvents, and every handler is attached in
 * OnEnable and detached in OnDisable. During login the back action is parked in LoginTempDelegate
 * and replaced with a no-op until login succeeds or is cancelled.
 */
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTRewardView : View
    {
        public Signal OnLoginClick = new Signal();
        public Signal OnCloseClick = new Signal();

        public TTRewardNavigationHeaderView navigationHeader;
        public UIContentCardManager contentCardManager;

        private RewardViewState _rewardViewState;

        /// <summary>
        /// Holds the action that the header's back button runs. It is null until Init assigns it,
        /// so Init must run before any back click.
        /// </summary>
        private Action OnBackButton;

        /// <summary>
        /// Single Delegate for all login click in each state
        /// </summary>
        private Action LoginTempDelegate;

        #region States
        const bool loggedIn = true;
        const bool loggedOut = false;
        #endregion

        [Inject]
        public ITTRewardRepositoryModel rewardRepo { get; set; }

        [Inject]
        public IFentazaSDKConfig fentazaSDKconfig { get; set; }

        [Inject]
        public ITTPlayerProfile playerProfile { get; set; }

        private bool isLogin
        {
            get
            {
                return fentazaSDKconfig.isLoggedin;
            }
        }

        public RewardViewState ViewState
        {
            get
            {
                return _rewardViewState;
            }

            set
            {
                TTDebug.Log(string.Format("Change to View State : {0}", value.ToString()));

                _rewardViewState = value;
                navigationHeader.ViewState = _rewardViewState;
                // The header is refreshed before LoadContentCard, so credits and login state are
                // current when the new card appears.
                RenderHeader();
                contentCardManager.LoadContentCard(_rewardViewState);
            }
        }

        void OnEnable()
        {
            navigationHeader.OnBackClickedEvent += OnBackButtonClicked;
            navigationHeader.OnCatalogueClickedEvent += GoToCatalogue;
            navigationHeader.OnPlayerProfileClickedEvent += GoToPlayerProfile;
            navigationHeader.OnHistoryClickedEvent += GoToHistory;

            UIRewardEvents.onCatalogueCardClickedEvent += OnCatalogueCardClicked;
            UIRewardEvents.onHistoryCardClickedEvent += OnHistoryCardClicked;

            UIRewardEvents.onLoginClickEvent += Login;
            UIRewardEvents.onLoginCompletedEvent += OnLoginSuccess;
            UIRewardEvents.onLoginCancelledEvent += OnLoginCancelled;

            UIRewardEvents.goToSurveyEvent += GoToSurvey;
            UIRewardEvents.goToClaimEvent += GoToClaim;
            UIRewardEvents.goToAddressEvent += GoToAddress;
        }

        public void Init()
        {
            navigationHeader.LoginState = isLogin;
            ViewState = RewardViewState.Catalogue;
            // The catalogue is a top screen, so back from it closes the whole reward view through
            // the close signal.
            OnBackButton = HideView;
        }

        void OnDisable()
        {
            navigationHeader.OnBackClickedEvent -= OnBackButtonClicked;
            navigationHeader.OnCatalogueClickedEvent -= GoToCatalogue;
            navigationHeader.OnPlayerProfileClickedEvent -= GoToPlayerProfile;
            navigationHeader.OnHistoryClickedEvent -= GoToHistory;

            UIRewardEvents.onCatalogueCardClickedEvent -= OnCatalogueCardClicked;
            UIRewardEvents.onHistoryCardClickedEvent -= OnHistoryCardClicked;
            UIRewardEvents.onLoginClickEvent -= Login;
            UIRewardEvents.onLoginCompletedEvent -= OnLoginSuccess;
            UIRewardEvents.onLoginCancelledEvent -= OnLoginCancelled;

            UIRewardEvents.goToSurveyEvent -= GoToSurvey;
            UIRewardEvents.goToClaimEvent -= GoToClaim;
            UIRewardEvents.goToAddressEvent -= GoToAddress;
        }

        private void GoToAddress()
        {
            ViewState = RewardViewState.Address;
            // Back from Address always returns to the catalogue, whether the claim flow or the
            // redeem flow opened it.
            OnBackButton = GoToCatalogue;
        }

        private void GoToHistory()
        {
            ViewState = RewardViewState.History;
            // History and PlayerProfile are top-level tabs like the catalogue, so back from them
            // closes the view.
            OnBackButton = HideView;
        }

        private void GoToPlayerProfile()
        {
            ViewState = RewardViewState.PlayerProfile;
            OnBackButton = HideView;
        }

        private void GoToCatalogue()
        {
            ViewState = RewardViewState.Catalogue;
            OnBackButton = HideView;
        }

        private void GoToRedeem()
        {
            ViewState = RewardViewState.Redeem;
            OnBackButton = GoToCatalogue;
        }

        private void GoToSurvey()
        {
            ViewState = RewardViewState.Survey;
            // Back from the survey always returns to Redeem, whichever flow opened it.
            OnBackButton = GoToRedeem;
        }

        private void GoToClaim()
        {
            ViewState = RewardViewState.Claim;
            // Back from Claim returns to History, including after a successful redeem or survey
            // that lands here.
            OnBackButton = GoToHistory;
        }

        private void OnBackButtonClicked()
        {
            TTDebug.Log("Back Button Clicked");
            // Runs whichever action the last navigation or login step stored.
            OnBackButton();
        }

        private void OnCatalogueCardClicked(UICatalogueCard card)
        {
            // The selection is stored before GoToRedeem loads the redeem card, because the redeem
            // mediator renders SelectedRewardItem from the repository.
            rewardRepo.SelectedRewardItem = card.RewardItemModel;
            GoToRedeem();
        }

        private void OnHistoryCardClicked(UIHistoryCard card)
        {
            // The transaction is stored before GoToClaim, because the claim mediator renders
            // SelectedRewardTransactionItem from the repository.
            rewardRepo.SelectedRewardTransactionItem = card.RewardTransactionModel;
            TTDebug.Log(rewardRepo.SelectedRewardTransactionItem);

            GoToClaim();
        }

        private void HideView()
        {
            OnCloseClick.Dispatch();
        }

        /// Present Login Screen
        private void Login()
        {
            // Parks the current back action and swaps in a no-op, so back does nothing while login
            // is open; OnLoginSuccess or OnLoginCancelled puts it back.
            LoginTempDelegate = OnBackButton;
            OnBackButton = () => { }; //Disable Back Button
            OnLoginClick.Dispatch();
        }

        public void OnLoginSuccess()
        {
            // Restores the parked back action and refreshes the header to show the new login state
            // and credits.
            OnBackButton = LoginTempDelegate;
            RenderHeader();
        }

        public void OnLoginCancelled()
        {
            // Restores back without a header refresh.
            OnBackButton = LoginTempDelegate;
        }

        /// <summary>
        /// Renders the credits and the login state in the header
        /// </summary>
        public void RenderHeader()
        {
            navigationHeader.Credits = playerProfile.Credits;
            navigationHeader.LoginState = isLogin;
        }
    }
}
