/*
 * Closes the current modal through the navigation controller and then tells the SDK config the
 * modal is hidden, logging the step first.
 */
using Fentaza.Framework;
using strange.extensions.command.impl;
using Signals;

namespace Fentaza.Framework
{
	public class HideFentazaModalCommand : Command
	{
		[Inject]
		public ITTNavigationController nav { get; set; }
		
		[Inject]
		public IFentazaSDKConfig fentazaSDKconfig { get; set; }

		public override void Execute()
		{
			TTDebug.Log( "[ Hide TT Modal Command ] Hide" );
			nav.HideModal();
			fentazaSDKconfig.HideModal();

		}
	}
}
