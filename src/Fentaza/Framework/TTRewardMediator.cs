/*
 * Connects the root reward view to app-wide signals. The view's close click dispatches the hide
 * signal and its login click opens the social login modal, while login success, login cancel and
 * credit updates are passed back into the view. Every listener is added in OnRegister and removed
 * in OnRemove, and view.Init, which resets the view to the catalogue, runs on the first
 * registration and again on each later enable.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTRewardMediator : Mediator
    {
        private bool isBindingDone;

        [Inject]
        public TTRewardView view { get; set; }

        /// Send signal manually through event in view instead of bind from here
        /// to hide fentaza view module
        [Inject]
        public HideFentazaViewSignal hideFentazaView { get; set; }

        [Inject]
        public ShowLoginModalSignal showLogin { get; set; }

        [Inject]
        public LoginSuccessSignal loginSuccessSignal { get; set; }

        [Inject]
        public CancelLoginSignal loginCancelledSignal { get; set; }

        [Inject]
        public GetPlayerCreditSuccesSignal getPlayerCreditSuccessSignal { get; set; }

        public override void OnRegister()
        {
            view.OnCloseClick.AddListener(OnHide);
            view.OnLoginClick.AddListener(OnLogin);
            loginSuccessSignal.AddListener(OnLoginSuccess);
            loginCancelledSignal.AddListener(OnLoginCancelled);
            getPlayerCreditSuccessSignal.AddListener(OnPlayerCreditUpdated);

            if (!isBindingDone)
            {
                view.Init();
                isBindingDone = true;
            }
        }

        public override void OnRemove()
        {
            view.OnCloseClick.RemoveListener(OnHide);
            view.OnLoginClick.RemoveListener(OnLogin);
            loginSuccessSignal.RemoveListener(OnLoginSuccess);
            loginCancelledSignal.RemoveListener(OnLoginCancelled);
            getPlayerCreditSuccessSignal.RemoveListener(OnPlayerCreditUpdated);
        }

        void OnEnable()
        {
            if (isBindingDone)
            {
                view.Init();
            }
        }

        private void OnHide()
        {
            hideFentazaView.Dispatch();
        }

        private void OnLogin()
        {
            // Only social login is requested here. The result comes back through
            // loginSuccessSignal or loginCancelledSignal.
            showLogin.Dispatch(TTLoginModal.SOCIAL_LOGIN);
        }

        private void OnLoginSuccess()
        {
            // Restores the back-button action that the view parked while login was open, then
            // refreshes the header.
            view.OnLoginSuccess();
        }

        private void OnLoginCancelled()
        {
            // Restores the parked back-button action and leaves the header as it was.
            view.OnLoginCancelled();
        }
        
        private void OnPlayerCreditUpdated()
        {
            // Refreshes credits and login state in the header on each credit update.
            view.RenderHeader();
        }
    }
}
