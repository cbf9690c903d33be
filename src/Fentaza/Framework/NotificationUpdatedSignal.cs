/*
 * Signal carrying one bool; GenerateNotificationItemsCommand dispatches it with true after
 * rebuilding.
 */
using strange.extensions.signal.impl;

namespace Fentaza.Framework {
	public class NotificationUpdatedSignal : Signal<bool> {
	}
}
