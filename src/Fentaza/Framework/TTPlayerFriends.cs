/*
 * Holds the shared friend list that RequestPlayerFriendsCommand fills and
 * RequestSocialScoresCommand reads. The setter can swap in a whole new list.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTPlayerFriends : ITTPlayerFriends
    {
        public List<TTPlayerModel> PlayerFriends { get { return _friends; } set { _friends = value; } }

        private List<TTPlayerModel> _friends = new List<TTPlayerModel>();
    }
}
