/*
 * RewardGroup lets one reward give several store items, each with its own amount, matched by index
 * in AssociatedItemIds and Amounts. The base class receives only the first item and amount.
 */
using UnityEngine;
using Soomla.Store;

namespace Soomla {
	public class RewardGroup : VirtualItemReward {

		public string[] AssociatedItemIds;
		public SecureInt[] Amounts;

		/// <summary>
		/// Both arrays need at least one entry. Amounts must be no shorter than associatedItemIds,
		/// because giveInner reads Amounts at each item index.
		/// </summary>
		public RewardGroup(string rewardId, string name, string[] associatedItemIds, int[] amounts)
			: base(rewardId, name, associatedItemIds[0], amounts[0]) {

			this.AssociatedItemIds = associatedItemIds;
			Amounts = new SecureInt[amounts.Length];

			for (int i = 0; i < amounts.Length; i++) {
				Amounts [i] = amounts [i];
			}
		}

		public RewardGroup(string rewardId, string name, string[] associatedItemIds, int[] amounts, Schedule schedule)
			: this(rewardId, name, associatedItemIds, amounts) {
			Schedule = schedule;
		}

		private static string TAG = "SOOMLA BWRewardGroup"; //used for Log messages


		protected override bool giveInner() {
			
			try {
				for(int i=0; i<AssociatedItemIds.Length; i++) {
					// If an id is not found, items given in earlier iterations stay given and the
					// method returns false.
					StoreInventory.GiveItem(AssociatedItemIds[i], Amounts[i]);
				}
			} catch (VirtualItemNotFoundException ex) {
				SoomlaUtils.LogError(TAG, "(give) Couldn't find associated itemId: " + AssociatedItemId);
				SoomlaUtils.LogError(TAG, ex.Message);
				return false;
			}
			return true;
		}
		
		protected override bool takeInner() {
			return false;
		}
	}
}
