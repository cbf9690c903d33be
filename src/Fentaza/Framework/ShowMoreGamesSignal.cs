/*
 * Parameterless signal type with no payload for its listeners.
 */
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
	public class ShowMoreGamesSignal : Signal
	{

	}
}
