/*
 * Tears down the navigation UI in order: hide the modal, tell the SDK config the view is hidden,
 * hide the view, then destroy views and modals.
 */
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	public class DestroyViewsAndModalsCommand : Command
	{
		[Inject]
		public ITTNavigationController nav { get; set; }

		[Inject]
		public IFentazaSDKConfig fentazaSDKConfig { get; set; }

		public DestroyViewsAndModalsCommand ()
		{
		}

		public override void Execute() {
			nav.HideModal ();
			fentazaSDKConfig.HideView ();
			nav.HideView ();
			nav.DestroyViewsAndModals ();
		}
	}
}
