/*
 * Shows the loading indicator with the message injected alongside the command.
 */
using strange.extensions.command.impl;
using Fentaza;

namespace Fentaza.Framework
{
	public class ShowLoadingCommand : Command
	{
		[Inject]
		public ITTNavigationController nav { get; set; }

		[Inject]
		public string message { get; set; }

		public ShowLoadingCommand ()
		{
		}

		public override void Execute() {
			nav.ShowLoading ( message );
		}
	}
}
