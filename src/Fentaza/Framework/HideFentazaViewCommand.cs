/*
 * Hides the SDK view: the config is told first, then the navigation controller performs the actual
 * hide.
 */
using Fentaza.Framework;
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
	public class HideFentazaViewCommand : Command
	{
		[Inject]
		public IFentazaSDKConfig fentazaSDKconfig { get; set; }

		[Inject]
		public ITTNavigationController nav { get; set; }

		public HideFentazaViewCommand ()
		{
		}

		public override void Execute() {
			TTDebug.Log( "[ Hide TT View Command ] Hide" );
			fentazaSDKconfig.HideView();
			nav.HideView();
		}
	}
}
