/*
 * Models built from LitJson response data. TTAddressModel reads its fields by key, turning a
 * missing key into an empty string (or, for the id, null), and ToRequest writes the same keys
 * back. The other models' constructors read nothing from the data they are given.
 */
using LitJson;

namespace Fentaza.Framework
{
	public class TTStatus
	{
	}

	// A postal address of the player's; the server gives it an id.
	public class TTAddressModel
	{
		public TTAddressModel(JsonData responseData)
		{
			// Only the id becomes null when absent; every other field defaults to an empty string.
			ObjectID = responseData.Keys.Contains("_id") ? (string)responseData["_id"] : null;
			Address1 = Field(responseData, "address1");
			Address2 = Field(responseData, "address2");
			City = Field(responseData, "city");
			State = Field(responseData, "state");
			Country = Field(responseData, "country");
			Phone = Field(responseData, "phone");
		}

		static string Field(JsonData data, string key)
		{
			// A present key is cast to string whatever it holds, so a value that is not a JSON
			// string makes the cast throw.
			return data.Keys.Contains(key) ? (string)data[key] : string.Empty;
		}

		public string ObjectID { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string Country { get; set; }
		public string Phone { get; set; }

		// The fields as the server takes them.
		public System.Collections.Generic.Dictionary<string, object> ToRequest()
		{
			// The id is not included in the payload.
			return new System.Collections.Generic.Dictionary<string, object> { { "address1", Address1 }, { "address2", Address2 }, { "city", City }, { "state", State }, { "country", Country }, { "phone", Phone } };
		}

		public override string ToString()
		{
			// Empty fields still add separators: with only City "A" and Country "B" set and no id,
			// the result is ", , A, , B,  ()".
			return string.Join(", ", new[] { Address1, Address2, City, State, Country, Phone }) + " (" + ObjectID + ")";
		}
	}

	public class TTAppModel
	{
		public TTAppModel(JsonData responseData)
		{
		}
	}

	public class TTCampaignModel
	{
		public TTCampaignModel(JsonData responseData)
		{
		}
	}

	public class TTRecordModel
	{
		public TTRecordModel(JsonData responseData)
		{
		}
	}

	public class TTRewardCodeModel
	{
		public TTRewardCodeModel(JsonData responseData)
		{
		}
	}

	public class TTRewardDistributionInfoModel
	{
		public TTRewardDistributionInfoModel(JsonData responseData)
		{
		}
	}

	public static class TTRewardAddressType
	{
		/// <summary>
		/// Exposes one member of TTPhysicalAddressType under this class's name.
		/// </summary>
		public const TTPhysicalAddressType NoAddressRequired = TTPhysicalAddressType.NoAddressRequired;
	}

	public class TTCountry
	{
		public string Name;
		public string Code;
	}
}
