/*
 * Defines the common shape of a purchasable upgrade and loads concrete upgrades from XML
 * resources. The XmlInclude attributes let the serializer build UpgradeItem_HP, UpgradeItem_Weapon
 * or UpgradeItem_Gadget from a file read as UpgradeItem. Subclasses supply the level, limit and
 * cost from player or gadget data; the base class picks the name, description and icon for the
 * current level and checks the limit and the player's currency.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
[XmlInclude(typeof(UpgradeItem_HP))]
[XmlInclude(typeof(UpgradeItem_Weapon))]
[XmlInclude(typeof(UpgradeItem_Gadget))]
public abstract class UpgradeItem
{
	public CharacterId playerId;
	public string[] names;
	public string[] descriptions;
	public string[] icons;
	
	public abstract string id { get; }
	public abstract int baseLevel { get; }
	public abstract int currentLevel { get; }
	public abstract int levelLimit { get; }
	public abstract int upgradeCost { get; }
	
	public abstract void Upgrade ();
	public abstract void Downgrade ();
	
	public virtual string currentName
	{
		get
		{
			// Levels count from 1 and are clamped into the array: with three names, level 1 gives
			// index 0, level 0 also gives 0, and level 5 gives index 2.
			int index = Mathf.Clamp(currentLevel - 1, 0, names.Length - 1);
			return names[index];
		}
	}
	
	public virtual string currentDescription
	{
		get
		{
			int index = Mathf.Clamp(currentLevel - 1, 0, descriptions.Length - 1);
			return descriptions[index];
		}
	}
	
	public virtual string currentIcon
	{
		get
		{
			int index = Mathf.Clamp(currentLevel - 1, 0, icons.Length - 1);
			return icons[index];
		}
	}
	
	public bool ReachLevelLimit ()
	{
		return currentLevel >= levelLimit;
	}
	
	/// <summary>
	/// The cost checked is that of the next level, currentLevel + 1, against the currency in the
	/// game data.
	/// </summary>
	public virtual bool CanUpgrade ()
	{
		if (currentLevel >= levelLimit)
			return false;
		if (GameDataManager.gameData.currency < upgradeCost)
			return false;
		return true;
	}
}

public static class UpgradeItemInfoManager
{
	private const string UpgradeItemDataDirectoryInResources = "UpgradeItems/Data";
	private const string UpgradeItemIconDirectoryInResources = "UpgradeItems/Icons";
	
	private const string UpgradeItemDataPrefix = "UpgradeItem_";
	
	public static UpgradeItem_HP LoadUpgradeItem_HP ()
	{
		// The resource path becomes "UpgradeItems/Data/UpgradeItem_HP".
		return LoadUpgradeItem(UpgradeItem_HP.Id) as UpgradeItem_HP;
	}
	
	public static UpgradeItem_Weapon LoadUpgradeItem_Weapon (string weaponId)
	{
		// The resource must exist and hold an UpgradeItem_Weapon; weaponId is then set from the
		// argument over whatever the file held.
		var itemWeapon = LoadUpgradeItem(weaponId) as UpgradeItem_Weapon;
		itemWeapon.weaponId = weaponId;
		return itemWeapon;
	}
	
	public static UpgradeItem_Gadget LoadUpgradeItem_Gadget (GadgetId gadgetId)
	{
		// The resource named after the gadget's enum name must hold an UpgradeItem_Gadget;
		// gadgetId is then set from the argument.
		var itemGadget = LoadUpgradeItem(gadgetId.ToString()) as UpgradeItem_Gadget;
		itemGadget.gadgetId = gadgetId;
		return itemGadget;
	}
	
	public static UpgradeItem LoadUpgradeItem (string upgradetItemId)
	{
		var upgradeItemPath = string.Format("{0}/{1}{2}", UpgradeItemDataDirectoryInResources, UpgradeItemDataPrefix, upgradetItemId);
		return DataSerializer.DeserializeXmlInResources<UpgradeItem>(upgradeItemPath);
	}
	
	public static Sprite LoadIcon (UpgradeItem upgradetItem)
	{
		// The icon depends on currentIcon, so it changes as the item's level rises.
		var iconPath = string.Format("{0}/{1}", UpgradeItemIconDirectoryInResources, upgradetItem.currentIcon);
		return Resources.Load<Sprite>(iconPath);
	}
}
