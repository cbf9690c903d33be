/*
 * Parses three reward sub-objects from LitJson data: distribution settings, localized reward text
 * with photo links, and the reward's core terms such as category, price, countries and validity
 * dates. Each constructor reads required keys directly, so a missing key or a wrong value type
 * throws. Optional keys are wrapped in Keys.Contains checks that fall back to an empty string,
 * zero, false or an empty list.
 */
#region

using System;
using System.Collections.Generic;
using LitJson;

#endregion

namespace Fentaza.Framework {

#region TTRewardDistributionModel
	public class TTRewardDistributionModel {

		public TTRewardDistributionModel(JsonData responseData) {
			ObjectId = (string) responseData["_id"];
			// Enum names are matched ignoring case; an unknown type name throws.
			Type = (TTRewardType) Enum.Parse (typeof(TTRewardType), (string) responseData["type"], true);
			RequireCallback = (bool) responseData["requireCallback"];
			Status = !responseData.Keys.Contains ("status") ? string.Empty : (string) responseData["status"];
			ClaimTimer = !responseData.Keys.Contains ("claimTimer") ? 0 : (int) responseData["claimTimer"];
			// physicalAddressType arrives as a string holding a number, so it is read as a string,
			// converted to int and cast to the enum; for example, "2" gives the member with value
			// 2. A missing key gives value 0, and non-numeric text makes Convert.ToInt32 throw.
			AddressType = (TTPhysicalAddressType)(responseData.Keys.Contains("physicalAddressType") ? Convert.ToInt32 ((string)responseData ["physicalAddressType"]) : 0);
		}

		public string ObjectId { get; private set; }
		public TTRewardType Type { get; private set; }
		public bool RequireCallback { get; private set; }
		public string Status { get; private set; }
		public int ClaimTimer { get; private set; }
		public TTPhysicalAddressType AddressType { get; private set; }
	}
#endregion

#region TTRewardInfoModel

	public class TTRewardInfoModel {

		public TTRewardInfoModel(JsonData responseData) {
			ObjectId = (string) responseData["_id"];
			Name = (string) responseData["name"];
			Language = (string) responseData["language"];
			Description = (string) responseData["description"];
			TermsAndConditions = !responseData.Keys.Contains ("termsAndConditions") ? string.Empty : (string)responseData ["termsAndConditions"];
			// The list is always created, so a reward with no photoURL key has an empty list
			// rather than null.
			photoURL = new List<string> ();
			if (responseData.Keys.Contains ("photoURL")) {
				JsonData photos = responseData ["photoURL"];
				for (int index = 0; index < photos.Count; index++) {
					photoURL.Add ((string)photos [index]);
				}
			}
		}
		public string ObjectId { get; private set; }
		public string Name { get; private set; }
		public string Language { get; private set; }
		public string Description { get; private set; }
		public string TermsAndConditions { get; private set; }
		public List<string> photoURL { get; private set; }
	}

#endregion

#region TTRewardModel

	public class TTRewardModel {

		public TTRewardModel(JsonData responseData) {
			ObjectId = (string) responseData["_id"];
			CompanyObjectId = !responseData.Keys.Contains ("company") ? string.Empty : (string) responseData["company"];
			Status = !responseData.Keys.Contains ("status") ? string.Empty : (string) responseData["status"];
			// The short-circuit keeps a missing key from being read and yields false.
			IsGloballyFeatured = responseData.Keys.Contains ("isGloballyFeatured") && (bool) responseData["isGloballyFeatured"];
			Category = (TTRewardCategory) Enum.Parse(typeof(TTRewardCategory), (string) responseData["category"], true);
			Countries = new List<string>();
			if (responseData.Keys.Contains ("countries")) {
				for (int i = 0; i < responseData ["countries"].Count; i++) {
					Countries.Add ((string)responseData ["countries"] [i]);
				}
			}
			// limitPerPlayer, validUntil and validFrom are required, while price, startDate and
			// endDate fall back to 0 or an empty string. All dates stay as unparsed strings.
			LimitPerPlayer = (int) responseData["limitPerPlayer"];
			Price = !responseData.Keys.Contains ("price") ? 0 : (int) responseData["price"];
			StartDate = !responseData.Keys.Contains ("startDate") ? string.Empty : (string) responseData["startDate"];
			ValidUntil = (string) responseData["validUntil"];
			ValidFrom = (string) responseData["validFrom"];
			EndDate = !responseData.Keys.Contains ("endDate") ? string.Empty : (string) responseData["endDate"];
		}

		public string ObjectId { get; private set; }
		public string CompanyObjectId { get; private set; }
		public string Status { get; private set; }
		public bool IsGloballyFeatured { get; private set; }
		public TTRewardCategory Category { get; private set; }
		public List<string> Countries { get; private set; }
		public int LimitPerPlayer { get; private set; }
		public int Price { get; private set; }
		public string StartDate { get; private set; }
		public string ValidUntil { get; private set; }
		public string ValidFrom { get; private set; }
		public string EndDate { get; private set; }
	}

#endregion
}
