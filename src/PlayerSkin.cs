using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of skin_with_unlockables. A skin with no price and no mission is its character's own;
/// the others are owned through the store (bought with gems, or given when the mission is done).
/// </summary>
public class PlayerSkin
{
	public int id;
	public int charId;
	public string name;
	public string storeId;
	public int price;
	public int unlockId;
	public string effectName;
	public string missionDesc;
	public bool unlockStatus;

	private string _animatorString;

	public PlayerSkin(Dictionary<string, object> data)
	{
		id = (int)data["id"];
		charId = (int)data["char_id"];
		name = (string)data["name"];
		storeId = (string)data["store_id"];
		price = (int)data["price"];
		unlockId = (int)data["unlock_id"];
		effectName = (string)data["effect"];
		_animatorString = (string)data["animator"];
		unlockStatus = unlockId < 0 || System.Convert.ToInt32(data["status"]) == 1;
		missionDesc = data["mission_desc"] == null ? string.Empty
			: Localization.Get((string)data["mission_desc"]).Replace("<value>", System.Convert.ToString(data["goal"]));
	}

	public bool boughtStatus { get { return (price <= 0 && unlockId < 0) || Store.GetBalance(storeId) > 0; } }

	public RuntimeAnimatorController animator { get { return ResourceManager.Load<RuntimeAnimatorController>(_animatorString); } }
}
