/*
 * Declares push-notification setup, where Register takes a
 * DelegateRegisterPushNotificationComplete callback that receives a PushNotificationModel.
 */
namespace Fentaza.Framework
{
    public delegate void DelegateRegisterPushNotificationComplete(PushNotificationModel model);

    public interface IPushNotificationService
    {
        void Init();

        void Register(DelegateRegisterPushNotificationComplete callback);

        void Unregister();
    }
}
