namespace Fentaza.Framework
{       
	public interface IFentazaSDKConfig {
        
        /// <summary>
        /// Raised when init completes; isInitComplete can be read instead for late subscribers.
        /// </summary>
        event FentazaSDKDelegate.delegateInitComplete onInitCompleteEvent;

		event FentazaSDKDelegate.delegateFentazaViewStateHandler onViewShowStateChangedEvent;

		bool isLoggedin { get; }

		bool isViewShown { get; }

		bool isInMatchmaking { get; }

        bool isInitComplete { get; }
        
        /// <summary>
        /// Marks init as complete.
        /// </summary>
        void InitCompleted();
		
		void ShowView (); //expose show fentaza view

		void HideView (); //expose hide fentaza view

		void ShowModal (); //expose show fentaza modal

		void HideModal (); //expose hides fentaza modal
		
		void Login (); //expose login touch ten

		void Logout (); //expose logout touch ten

		/// <summary>
		/// Pairs with EndMatchmaking; isInMatchmaking shows which mode is active.
		/// </summary>
		void StartMatchmaking(); // start matchmaking game mode

		void EndMatchmaking(); // resume game into normal game mode 

    }
}
