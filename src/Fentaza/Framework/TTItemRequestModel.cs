/*
 * Plain data for an item request: its id, the sending player, the player asked to give, the item
 * and its status.
 */
namespace Fentaza.Framework
{
	public class TTItemModel
	{
		public string Name { get; set; }
	}

	public class TTItemRequestModel
	{
		public string ObjectID { get; set; }
		public TTPlayerModel Sender { get; set; }
		public TTPlayerModel Giver { get; set; }
		public TTItemModel Item { get; set; }
		public TTItemRequestStatus Status { get; set; }
	}
}
