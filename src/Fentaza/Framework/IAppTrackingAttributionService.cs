/*
 * Declares a service whose only member is a parameterless Init call.
 */
namespace Fentaza.Framework
{
    public interface IAppTrackingAttributionService
    {
        void Init();
    }
}
