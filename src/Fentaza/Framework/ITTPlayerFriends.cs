/*
 * Exposes one settable list of TTPlayerModel entries for the player's friends.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
    public interface ITTPlayerFriends
    {
        List<TTPlayerModel> PlayerFriends { get; set; }
    }
}
