/*
 * Signal type whose dispatch carries a bool and a string to its listeners.
 */
using strange.extensions.signal.impl;

namespace Fentaza.Framework {
	public class FulfillNotificationRequestSignal : Signal<bool, string> {
	}
}
