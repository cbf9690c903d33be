/*
 * Guard command: when the navigation controller reports a busy view it calls Fail, so later
 * commands in its sequence are skipped.
 */
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	public class CheckViewIsBusyCommand : Command
	{
		[Inject]
		public ITTNavigationController nav { get; set; }

		public CheckViewIsBusyCommand ()
		{
		}

		public override void Execute() {
			if (nav.IsViewBusy) {
				Fail();
			}
			Release ();
		}
	}
}
