/*
 * Declares UI navigation over three enums: view types, login modal steps and match modal steps.
 * ShowView and HideView switch the main view. ShowMatchModal and ShowLoginModal open a modal of
 * the given kind, and HideModal closes it. Alert, loading and toast helpers show messages.
 * Read-only properties report whether the view is busy, which view is active and which login modal
 * came last.
 */
using System;
using System.Collections.Generic;

namespace Fentaza.Framework
{
    public enum TTViewType
    {
        IDLE,
        REWARD,
        NOTIFICATION,
        LEADERBOARD
    }

    public enum TTLoginModal
    {
        SOCIAL_LOGIN,
        LOGIN_FENTAZA,
        SIGNUP_FENTAZA,
        FORGOT_PASSWORD,
        RESET_PASSWORD,
        LOGIN_SUCCESS,
        CHECK_USER
    }

    public enum TTMatchModal
    {
        START_MATCH,
        MATCH_SENT,
        PLAY_MATCH,
        ARCHIVE_MATCH,
        END_MATCH
    }

    public interface ITTNavigationController
    {
        bool IsViewBusy { get; }

        void ShowView(TTViewType view);

        void HideView();

        void ShowMatchModal(TTMatchModal modalView, TTMatchModel matchModel);

        void ShowLoginModal(TTLoginModal modal);

        void HideModal();

        TTLoginModal LastLoginModal { get; }

        TTViewType ActiveView { get; }

        void ShowAlert(string message, Action OnOK);

        void ShowLoading(string message);

        void HideLoading();

        void ShowToast(List<string> messages, Action OnClick);

        /// <summary>
        /// Write-only: it has a setter but no getter, so callers can't read the current value back.
        /// </summary>
        bool EnableCurrentViewModal { set; }

        void DestroyViewsAndModals();
    }
}
