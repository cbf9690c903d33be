/*
 * Relays the address card's click events to Strange signals that the mediator listens to. It also
 * forwards render calls to the card in both of its forms, one for a catalogue reward and one for a
 * reward transaction.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
    public class TTRewardAddressView : View
    {
		public UIAddressContentCard addressContentCard;
		public Signal<TTAddressModel> OnSubmitClickSignal = new Signal<TTAddressModel>();
		public Signal<TTAddressModel> OnUpdateAndSubmitClickSignal = new Signal<TTAddressModel>();
		public Signal<TTAddressModel> OnNewAndSubmitClickSignal = new Signal<TTAddressModel>();
		public Signal<TTAddressModel> OnDeleteClickSignal = new Signal<TTAddressModel>();

		/// <summary>
		/// Subscribing here and unsubscribing in OnDisable ties the relay to the object's active
		/// state. A disabled view forwards no clicks, and re-enabling adds each handler only once.
		/// </summary>
		void OnEnable() {
			addressContentCard.onSubmitClickedEvent += OnSubmitClick;
			addressContentCard.onUpdateAndSubmitClickedEvent += OnUpdateAndSubmitClick;
			addressContentCard.onCreateAndSubmitClickedEvent += OnCreateAndSubmitClick;
			addressContentCard.onDeleteClickedEvent += OnDeleteClick;
		}
		void OnDisable() {
			addressContentCard.onSubmitClickedEvent -= OnSubmitClick;
			addressContentCard.onUpdateAndSubmitClickedEvent -= OnUpdateAndSubmitClick;
			addressContentCard.onCreateAndSubmitClickedEvent -= OnCreateAndSubmitClick;
			addressContentCard.onDeleteClickedEvent -= OnDeleteClick;
		}

		void OnDeleteClick (TTAddressModel address)
		{
			OnDeleteClickSignal.Dispatch (address);
		}

		void OnCreateAndSubmitClick (TTAddressModel address)
		{
			// The card's create event is raised on the signal named NewAndSubmit, which the
			// mediator maps to creating an address before submitting it.
			OnNewAndSubmitClickSignal.Dispatch (address);
		}

		void OnUpdateAndSubmitClick (TTAddressModel address)
		{
			OnUpdateAndSubmitClickSignal.Dispatch (address);
		}

		void OnSubmitClick(TTAddressModel address) 
		{
			OnSubmitClickSignal.Dispatch (address);
		}

		public void Render(List<TTAddressModel> addressList, TTRewardItemModel rewardItem) {
			addressContentCard.Render (addressList, rewardItem);
		}

		public void Render(List<TTAddressModel> addressList, TTRewardTransactionModel rewardTransaction) {
			addressContentCard.Render (addressList, rewardTransaction);
		}
    }
}
