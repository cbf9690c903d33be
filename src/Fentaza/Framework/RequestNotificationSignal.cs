/*
 * Signal carrying a leaderboard request plus two callbacks: one for reward transactions, one for
 * item requests.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Fentaza.Framework {
	public class RequestNotificationSignal : Signal<LeaderboardRequestModel, Action<List<TTRewardTransactionModel>>, Action<List<TTItemRequestModel>>> {
	}
}
