/*
 * Parameterless signal type whose dispatch carries no payload to its listeners.
 */
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
	public class DestroyMoreGamesSignal : Signal
	{

	}
}
