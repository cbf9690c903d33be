/*
 * Opens a view, first routing through social login when the player is not logged in, unless the
 * view is the reward view.
 */
using Fentaza.Framework;
using strange.extensions.command.impl;
using Signals;

namespace Fentaza.Framework
{ 
	public class ShowViewCommand : Command
	{
		[Inject]
		public TTViewType viewType { get; set; }
		
		[Inject]
		public IFentazaSDKConfig fentazaSDKconfig { get; set; }

		[Inject]
		public ITTNavigationController nav { get; set; }

		[Inject]
		public LoginSuccessSignal loginSuccessSignal { get; set; }
		
		[Inject]
		public ShowLoginModalSignal showLogin { get; set; }
		
		public override void Execute()
		{
			// Release happens only in ShowView, so the command stays retained until the view is
			// actually shown.
			Retain ();
			fentazaSDKconfig.ShowView();
			// The listener is added before any login modal is dispatched, so a later login success
			// runs ShowView.
			loginSuccessSignal.AddListener(ShowView);
			
			if( !fentazaSDKconfig.isLoggedin && !viewType.Equals( TTViewType.REWARD ) ) {
				showLogin.Dispatch( TTLoginModal.SOCIAL_LOGIN );
			} else {
				ShowView();
			}
		}
		
		private void ShowView()
		{
			nav.ShowView(viewType);
			// Removing the listener keeps later logins from opening the view again.
			loginSuccessSignal.RemoveListener( ShowView );
			Release ();
		}
	}
}
