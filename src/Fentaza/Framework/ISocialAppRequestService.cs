/*
 * Declares social requests: sending invites, and giving or asking for an item given by objectId,
 * each with a message and a title.
 */
namespace Fentaza.Framework
{
    public interface ISocialAppRequestService
    {
        void SendInvites(string message, string title);

        void GiveItems(string message, string title, string objectId);

        void AskItems(string message, string title, string objectId);
    }
}
