// Stands in for the push notification service behind the SDK (Amazon SNS): a signed-out player gets no device token.
using System;

public static class PushNetwork
{
	public static void Register(Action<string> onToken)
	{
		onToken(null);
	}
}
