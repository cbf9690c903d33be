/*
 * Removes the loading indicator through the injected navigation controller.
 */
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	public class HideLoadingCommand : Command
	{
		[Inject]
		public ITTNavigationController nav { get; set; }

		public HideLoadingCommand ()
		{
		}

		public override void Execute() {
			nav.HideLoading ();
		}
	}
}
