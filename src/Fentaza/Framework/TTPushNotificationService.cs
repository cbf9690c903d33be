/*
 * Push service over PushNetwork: Register wraps the returned token in a model, or passes null when
 * no token came back, while Init and Unregister do nothing.
 */
namespace Fentaza.Framework
{
	public class PushNotificationModel
	{
		public string Token { get; private set; }

		public PushNotificationModel(string token)
		{
			Token = token;
		}
	}

	public class TTPushNotificationService : IPushNotificationService
	{
		public void Init()
		{
		}

		public void Register(DelegateRegisterPushNotificationComplete callback)
		{
			PushNetwork.Register(token => callback(token != null ? new PushNotificationModel(token) : null));
		}

		public void Unregister()
		{
		}
	}
}
