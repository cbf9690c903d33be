/*
 * Tells the SDK config a modal is showing, then opens the injected match modal type and passes the
 * injected match model along to it.
 */
using Fentaza.Framework;
using strange.extensions.command.impl;
using Signals;

namespace Fentaza.Framework
{
	public class ShowMatchModalCommand : Command
	{
		[Inject]
		public IFentazaSDKConfig fentazaSDKconfig { get; set; }

		[Inject]
		public TTMatchModel matchModel { get; set; }

		[Inject]
		public ITTNavigationController nav { get; set; }

		[Inject]
		public TTMatchModal modalType { get; set; }
		
		public override void Execute()
		{
			fentazaSDKconfig.ShowModal();
			nav.ShowMatchModal( modalType, matchModel );
		}
	}
}
