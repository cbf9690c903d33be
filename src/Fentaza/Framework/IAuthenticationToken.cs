/*
 * Exposes two settable token strings, a player token and a membership token.
 */
namespace Fentaza.Framework
{
    public interface IAuthenticationToken
    {
        string playerToken { get; set; }

        string membershipToken { get; set; }
    }
}
