using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of the character table. Assets are loaded by name on first use; the character is owned
/// when it is free or its store balance is above zero.
/// </summary>
public class PlayerCharacter
{
	/// <summary>
	/// Upgrade indexes in the order of the character's UpgradeBundle.
	/// </summary>
	public enum Upgrade
	{
		Health,
		Damage,
		Special,
		Skill,
		NumOfType
	}

	public int id;
	public string name;
	public string storeId;
	public int price;
	public int stamina;
	public string iconString;
	public string prefabString;
	public bool remoteStatus = true;

	private string _wideIconString;
	private string _skillIconString;
	private string _tutorialString;
	private string _upgradeString;
	private global::Upgrade _upgrade;

	public PlayerCharacter(Dictionary<string, object> data)
	{
		id = (int)data["id"];
		name = (string)data["name"];
		storeId = (string)data["store_id"];
		price = (int)data["price"];
		stamina = (int)data["stamina"];
		iconString = (string)data["icon"];
		_wideIconString = (string)data["icon_wide"];
		_skillIconString = (string)data["icon_skill"];
		prefabString = (string)data["prefab"];
		_tutorialString = (string)data["tutorial"];
		_upgradeString = (string)data["upgrade"];
	}

	public bool boughtStatus { get { return price <= 0 || Store.GetBalance(storeId) > 0; } }

	public Sprite icon { get { return ResourceManager.Load<Sprite>(iconString); } }
	public Sprite wideIcon { get { return ResourceManager.Load<Sprite>(_wideIconString); } }
	public Sprite skillIcon { get { return ResourceManager.Load<Sprite>(_skillIconString); } }
	public GameObject tutorial { get { return ResourceManager.Load<GameObject>(_tutorialString); } }

	public global::Upgrade upgrade
	{
		get
		{
			if (_upgrade == null)
			{
				_upgrade = new global::Upgrade(this, ResourceManager.Load<UpgradeBundle>(_upgradeString));
			}
			return _upgrade;
		}
	}

	/// <summary>
	/// Takes a player from the pool of the character's prefab and hands it this character.
	/// </summary>
	public GameObject Spawn()
	{
		GameObject player = ResourceManager.Load<GameObject>(prefabString).Spawn();
		player.GetComponent<PlayerBehavior>().pcData = this;
		return player;
	}
}
