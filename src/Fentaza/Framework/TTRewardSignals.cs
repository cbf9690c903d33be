/*
 * Declares the Strange signals for address and reward requests. Each carries its input plus a
 * callback through which the handler returns the result: a success flag, a created address or a
 * list. GetPlayerCreditSuccesSignal carries no data.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Fentaza.Framework {

	public class CreateAddressSignal : Signal<TTAddressModel, Action<TTAddressModel>> {}
	public class GetAddressListSignal : Signal<Action<bool>> {}
	public class UpdateAddressSignal : Signal<TTAddressModel, Action<bool>> {}
	public class DeleteAddressSignal : Signal<TTAddressModel, Action<bool>> {}
	public class GetRewardListSignal : Signal<TTRewardCategory, Action<List<TTRewardItemModel>>> { }
	public class GetRewardTransactionListSignal : Signal<Action<List<TTRewardTransactionModel>>> { }
	public class RedeemRewardSignal : Signal<SurveyAnswers, Action<bool>> { }
	public class ClaimRewardSignal : Signal<SurveyAnswers, Action<bool>> { }
	public class GetPlayerCreditSuccesSignal : Signal { }
}
