/*
 * Parameterless signal that MoreGamesService.HideView dispatches after hiding and destroying the
 * web view.
 */
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
	public class OnMoreGamesClosedSignal : Signal
	{

	}
}
