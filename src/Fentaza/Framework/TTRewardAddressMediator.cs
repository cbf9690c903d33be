/*
 * Connects the address-picking screen to the reward flow. It fetches the player's saved addresses
 * and renders them, then turns each address action from the view into a create, update, delete or
 * submit request. Submitting stores the chosen address in the reward repository. Then, depending
 * on whether the repository is in claim or redeem mode, it either opens the survey screen or
 * dispatches a claim or redeem with empty answers. Every request is a signal carrying a callback,
 * and follow-up steps run only from a successful callback.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardAddressMediator : Mediator
    {
        [Inject]
        public TTRewardAddressView view { get; set; }

        [Inject]
        public ITTRewardRepositoryModel rewardRepo { get; set; }
		[Inject]
		public ITTPlayerProfile playerProfile { get; set; }
		[Inject]
		public RedeemRewardSignal redeemReward { get; set; }

		[Inject]
		public ClaimRewardSignal claimReward { get; set; }
		[Inject]
		public GetAddressListSignal getAddressList { get; set; }
		[Inject]
		public CreateAddressSignal createAddress { get; set; }
		[Inject]
		public UpdateAddressSignal updateAddress { get; set; }
		[Inject]
		public DeleteAddressSignal deleteAddress { get; set; }

		private static Action<bool> OnDeleteAddressSuccess;

		/// <summary>
		/// Guards the first fetch: OnRegister loads the list once and sets this, so OnEnable
		/// refetches only on later re-activations.
		/// </summary>
		bool isBindingDone = false;

        public override void OnRegister()
        {
            view.OnSubmitClickSignal.AddListener(OnSubmitAddress);
			view.OnNewAndSubmitClickSignal.AddListener(OnCreateAndSubmitAddress);
			view.OnUpdateAndSubmitClickSignal.AddListener(OnUpdateAndSubmitAddress);
			view.OnDeleteClickSignal.AddListener(OnDeleteAddress);

			if (!isBindingDone) {
				GetAddressList ();
				isBindingDone = true;
			}
        }

        public override void OnRemove()
        {
			view.OnSubmitClickSignal.RemoveListener(OnSubmitAddress);
			view.OnNewAndSubmitClickSignal.RemoveListener(OnCreateAndSubmitAddress);
			view.OnUpdateAndSubmitClickSignal.RemoveListener(OnUpdateAndSubmitAddress);
			view.OnDeleteClickSignal.RemoveListener(OnDeleteAddress);
        }

		void OnEnable() {	
			// Before OnRegister has run the flag is false, so this does nothing and the initial
			// load is left to OnRegister.
			if (isBindingDone) {
				GetAddressList (); 
			}
		}

        private void GetAddressList()
        {
			// playerProfile.Addresses is read and rendered only after a successful dispatch; on
			// failure the view is not rendered.
			getAddressList.Dispatch((bool isSuccess) => {
				if(isSuccess)
				{
					RenderView(playerProfile.Addresses);
				}
			});
        }

		private void OnSubmitAddress(TTAddressModel address) 
		{
			rewardRepo.SelectedAddress = address;
			// The mode decides which selected item's survey to check: claiming uses the
			// transaction item, redeeming the catalogue reward item. For example, in Claim mode
			// with a transaction whose Survey is null, the claim is dispatched at once with an
			// empty SurveyAnswers.
			bool claiming = rewardRepo.SurveyAction == TTSurveyAction.Claim;

			if ((claiming ? rewardRepo.SelectedRewardTransactionItem.Survey : rewardRepo.SelectedRewardItem.Survey) != null) {
				UIRewardEvents.GotoSurvey ();
			} else if (claiming) {
				this.claimReward.Dispatch (new SurveyAnswers (), OnItemRedeemed);
			} else {
				RedeemItem ();
			}
		}

		private void OnCreateAndSubmitAddress (TTAddressModel address)
		{
			this.createAddress.Dispatch (address, (TTAddressModel _createdAddress) => {
				// A null result means creation failed. Only a non-null created address goes on to
				// submit, and it may differ from the address that was sent.
				if (_createdAddress != null) {
					OnSubmitAddress (_createdAddress);
				}
			});
		}

		private void OnUpdateAndSubmitAddress (TTAddressModel address)
		{
			this.updateAddress.Dispatch (address, (bool isSuccess) => {
				if (isSuccess) {
					// Submits the edited address object passed in, since the update callback
					// returns only a success flag.
					OnSubmitAddress (address);
				}
			});
		}
		private void OnDeleteAddress (TTAddressModel address)
		{
			this.deleteAddress.Dispatch (address, (bool isSuccess) => {
				if (isSuccess) {
					TTDebug.Log ("Address Deleted");
				}
			});
		}

		void RedeemItem() {
			var answers = new SurveyAnswers ();
			this.redeemReward.Dispatch (answers, OnItemRedeemed);
		}

		/// <summary>
		/// Shared by claim and redeem: only success moves on to the claim screen, and failure stays
		/// here silently.
		/// </summary>
		private void OnItemRedeemed(bool isSuccess) {
			if (isSuccess) {
				UIRewardEvents.GotoClaim ();
			}
		}

		private void RenderView(List<TTAddressModel> addressList) {
			// Any SurveyAction other than Claim or Redeem leaves the view unrendered.
			switch (rewardRepo.SurveyAction) {
			case TTSurveyAction.Claim:
				{
					this.view.Render (addressList, rewardRepo.SelectedRewardTransactionItem);
					break;
				}
			case TTSurveyAction.Redeem:
				{
					this.view.Render (addressList, rewardRepo.SelectedRewardItem);
					break;
				}
			}
		}

    }
}
