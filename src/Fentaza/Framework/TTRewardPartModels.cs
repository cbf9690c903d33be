using LitJson;

namespace Fentaza.Framework
{
	public class TTStatus
	{
	}

	public class TTAddressModel
	{
		public TTAddressModel(JsonData responseData)
		{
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
		public const TTPhysicalAddressType NoAddressRequired = TTPhysicalAddressType.NoAddressRequired;
	}

	public class TTCountry
	{
		public string Name;
		public string Code;
	}
}
