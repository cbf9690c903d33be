/*
 * Declares a social-network contract together with a read-only model that reports whether the
 * service is initialized, whether the user is logged in, and the access token. Init reports
 * completion through an Action, and login outcomes go through the settable success and fail signal
 * objects. Friend data comes back through callbacks, as a string array of IDs or as a
 * TTPlayerModel array.
 */
using System;

namespace Fentaza.Framework
{
    public interface ISocialModel
    {
        bool IsInitialized { get; }

        bool IsLoggedIn { get; }

        string AccessToken { get; }
    }

    public interface ISocialService
    {
        ISocialModel model { get; set; }

        SocialLoginSuccessSignal loginSuccessSignal { get; set; }

        SocialLoginFailSignal loginFailSignal { get; set; }

        void Init(Action OnInitCompleted);

        void Login();

        void Logout();

        void Post(string message);

        void PostImageWithDialog(string message, string imageURL);

        void Share(string facebookID, string title, string link, string photoURL, string message, Action<bool> callback);

        void GetFriendsUserIDs(Action<string[]> callback);

        /// <summary>
        /// socialUserIDs is a single string, whereas GetFriendsUserIDs delivers a string array.
        /// </summary>
        void GetFriends(string socialUserIDs, Action<TTPlayerModel[]> callback);
    }
}
