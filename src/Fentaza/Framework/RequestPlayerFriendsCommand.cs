/*
 * Replaces the cached friend list with the player's Facebook friends who have the app installed,
 * followed by the player's own entry. The Graph API call is asynchronous, so Execute retains the
 * command and OnRequestComplete releases it. The list is changed only when the response has no
 * error, is not cancelled and has a raw body.
 */
using Facebook.Unity;
using LitJson;
using strange.extensions.command.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class RequestPlayerFriendsCommand : Command
    {
        [Inject]
        public ITTPlayerFriends friends { get; set; }

        [Inject]
        public ITTPlayerProfile playerProfile { get; set; }

        public override void Execute()
        {
            Retain();
            // installed=1 limits the Graph result to friends who also use the app.
            FB.API("/me/friends?installed=1", HttpMethod.GET, OnRequestComplete);
        }

        private void OnRequestComplete(IResult result)
        {
            if (result == null)
            {
                Release();
                return;
            }

            if (!string.IsNullOrEmpty(result.Error))
            {
            }
            else if (result.Cancelled)
            {
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                TTDebug.Log("Facebook Friends ---");
                // The list is cleared only after a usable response arrives, so an error or a
                // cancel keeps the previous list.
                friends.PlayerFriends.Clear();
                TTDebug.Log(result.RawResult);
                JsonData jsonResponse = JsonMapper.ToObject(result.RawResult);
                var data = jsonResponse["data"];
                for (var i = 0; i < data.Count; i++)
                {
                    var player = new TTPlayerModel
                    {
                        ObjectID = (string)data[i]["id"],
                        Name = (string)data[i]["name"]
                    };
                    friends.PlayerFriends.Add(player);
                    TTDebug.Log(player);
                }

                // The current user is appended last, so RequestSocialScoresCommand, which posts
                // these ids, includes the player's own score.
                friends.PlayerFriends.Add(new TTPlayerModel
                {
                    ObjectID = AccessToken.CurrentAccessToken.UserId,
                    Name = (string)playerProfile.Name
                });
            }

            Release();
        }
    }
}
