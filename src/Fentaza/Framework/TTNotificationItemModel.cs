/*
 * Display model for one notification: a category, title, description and image URL, plus a
 * reference to the source model it was built from. Each constructor fills these from one kind of
 * source (JSON data, a match, an item request or a reward transaction) and sets the matching
 * category. The source references that constructor does not set stay null. Setters are private, so
 * an item is fixed once built.
 */
using System;
using LitJson;
using FentazaJson;

namespace Fentaza.Framework {
	public class TTNotificationItemModel {

		#region Constructors

		public TTNotificationItemModel(JsonData data)
		{
			// Enum.Parse needs the category text to match a TTNotificationItemCategory member name
			// exactly and throws otherwise; this constructor leaves all three source references
			// null.
			NotifCategory = (TTNotificationItemCategory) Enum.Parse (typeof (TTNotificationItemCategory), (string)data[TTStringKeys.Parsers.category]);
			Title = (string)data[TTStringKeys.Parsers.title];
			Description = (string)data[TTStringKeys.Parsers.description];
			ImageURL = (string)data[TTStringKeys.Parsers.imageURL];
		}

		/// <summary>
		/// Leaves every property at its default: null strings, null sources and the enum's zero
		/// value.
		/// </summary>
		public TTNotificationItemModel()
		{
		}

		public TTNotificationItemModel (TTMatchModel matchModel, string selfObjectId)
		{
			MatchModel = matchModel;
			NotifCategory = TTNotificationItemCategory.MATCH;

			Description = matchModel.Leaderboard.Name;
			ImageURL = string.Empty;

			// The title names the other player: if the local player is matchModel.Attacker, the
			// Defender's name is shown; otherwise the Attacker's.
			if(selfObjectId.Equals(matchModel.Attacker.ObjectID))
			{
				Title = matchModel.Defender.Name;
			}
			else
			{
				Title = matchModel.Attacker.Name;
			}
		}

		public TTNotificationItemModel (TTItemRequestModel itemRequestModel, string selfObjectId)
		{
			ItemRequestModel = itemRequestModel;
			NotifCategory = TTNotificationItemCategory.REQUEST;

			// If the local player sent the request, the title shows the Giver's name; otherwise it
			// shows the Sender's.
			if(itemRequestModel.Sender.ObjectID.Equals(selfObjectId))
			{
				Title = itemRequestModel.Giver.Name;
			}
			else
			{
				Title = itemRequestModel.Sender.Name;
			}

			Description = itemRequestModel.Item.Name;
			ImageURL = string.Empty;
		}

		/// <summary>
		/// No player ID is needed here, because the title and description come straight from the
		/// reward info.
		/// </summary>
		public TTNotificationItemModel (TTRewardTransactionModel rewardTransactionModel)
		{
			RewardTransactionModel = rewardTransactionModel;
			NotifCategory = TTNotificationItemCategory.REWARD;

			Title = rewardTransactionModel.RewardInfo.Name;
			Description = rewardTransactionModel.RewardInfo.Description;
			ImageURL = string.Empty;
		}

		#endregion

		#region Properties
		public TTNotificationItemCategory NotifCategory { get; private set; }
		public string Title { get; private set; }
		public string Description { get; private set; }
		public string ImageURL { get; private set; }

		public TTMatchModel MatchModel { get; private set; }
		public TTItemRequestModel ItemRequestModel { get; private set; }
		public TTRewardTransactionModel RewardTransactionModel { get; private set; }
		#endregion

		public override string ToString ()
		{
			return string.Format ("[TTNotificationItemModel: NotifCategory={0}, Title={1}, Description={2}, ImageURL={3}, MatchModel={4}, ItemRequestModel={5}, RewardTransactionModel={6}]", NotifCategory, Title, Description, ImageURL, MatchModel, ItemRequestModel, RewardTransactionModel);
		}
	}
}
