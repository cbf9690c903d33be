/*
 * Tells the SDK config a modal is showing, then asks the navigation controller to open the login
 * modal of the injected type.
 */
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	public class ShowLoginModalCommand : Command
	{
		[Inject]
		public IFentazaSDKConfig fentazaSDKconfig { get; set; }

		[Inject]
		public ITTNavigationController nav { get; set; }

		[Inject]
		public TTLoginModal modalType { get; set; }

		public ShowLoginModalCommand ()
		{
		}

		public override void Execute() {
			fentazaSDKconfig.ShowModal();
			nav.ShowLoginModal( modalType );
		}
	}
}
