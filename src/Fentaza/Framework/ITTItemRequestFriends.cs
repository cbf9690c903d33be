/*
 * Pairs a settable list of requested-friend strings with a TTFriendType, either Fentaza or
 * Facebook.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
    public interface ITTItemRequestFriends
    {
        List<string> RequestedFriends { get; set; }

        TTFriendType friendType { get; set; }
    }
}
