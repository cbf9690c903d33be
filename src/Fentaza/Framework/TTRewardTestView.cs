/*
 * Exposes five parameterless signals for the reward test screen (close, fetch rewards, fetch
 * transactions, redeem, claim) for listeners to subscribe to.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
	public class TTRewardTestView : View
	{
		public Signal onCloseSignal = new Signal();
		public Signal onGetRewardListSignal = new Signal();
		public Signal onGetRewardTransactionListSignal = new Signal();
		public Signal onRedeemRewardSignal = new Signal();
		public Signal onClaimRewardSignal = new Signal();
	}
}
