/*
 * Loads player data from an XML resource once, in the static constructor on first use of the
 * class, and offers it as a list and as a lookup by CharacterId. The loaders build Resources paths
 * from a directory, a fixed prefix and the character's enum name, or for weapon icons the weaponId
 * recorded in the player data, and return null when nothing is found. PlayerInfo is the
 * deserialized record, whose upgrade infos feed the HP and weapon upgrade items.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerInfoManager
{
	// Private Variables
	private const string PlayerDataFileInResources = "Data/PlayerData";
	
	private const string PlayerIconPrefix = "Icon";
	private const string PlayerIconDirectoryInResources = "Players/Icons";
	
	private const string PlayerWeaponIconPrefix = "Weapon";
	private const string PlayerWeaponIconDirectoryInResources = "Players/Weapons";
	
	private const string PlayerPrefabPrefix = "Player";
	private const string PlayerPrefabDirectoryInResources = "Players/Prefabs";
	
	private const string PlayerModelDirectoryInResources = "Players/Models";
	
	private static List<PlayerInfo> playerInfoList;
	private static Dictionary<CharacterId, PlayerInfo> playerInfoLookup;
	
	// Static Constructor
	static PlayerInfoManager ()
	{
		Initialize();
	}
	
	// Initialization Method
	private static void Initialize ()
	{
		playerInfoList = DataSerializer.DeserializeXmlInResources<List<PlayerInfo>>(PlayerDataFileInResources);
		// On a failed load the lookup is never built, so playerInfoLookup stays null and
		// GetAllPlayerInfo returns null.
		if (playerInfoList == null)
		{
			Debug.LogError("Failed to load player data in Resources/" + PlayerDataFileInResources);
			return;
		}
		
		playerInfoLookup = new Dictionary<CharacterId, PlayerInfo>();
		foreach (var playerInfo in playerInfoList)
		{
			// A repeated id overwrites the earlier entry in the lookup, while the list keeps both.
			playerInfoLookup[playerInfo.id] = playerInfo;
		}
	}
	
	// Methods
	public static List<PlayerInfo> GetAllPlayerInfo()
	{
		return playerInfoList;
	}
	
	public static PlayerInfo GetPlayerInfo(CharacterId playerId)
	{
		PlayerInfo info = null;
		// An unknown id leaves info null.
		playerInfoLookup.TryGetValue(playerId, out info);
		return info;
	}
	
	public static Sprite LoadPlayerIcon (CharacterId playerId)
	{
		// The path is "Players/Icons/Icon" followed by the character's enum name.
		var iconPath = string.Format("{0}/{1}{2}", PlayerIconDirectoryInResources, PlayerIconPrefix, playerId.ToString());
		return Resources.Load<Sprite>(iconPath);
	}
	
	public static Sprite LoadPlayerWeaponIcon (CharacterId playerId)
	{
		// The character must be in the player data; the icon is named by its weaponId, as
		// "Players/Weapons/Weapon" followed by that id.
		var playerInfo = PlayerInfoManager.GetPlayerInfo(playerId);
		var iconPath = string.Format("{0}/{1}{2}", PlayerWeaponIconDirectoryInResources, PlayerWeaponIconPrefix, playerInfo.weaponId);
		return Resources.Load<Sprite>(iconPath);
	}
	
	public static GameObject LoadPlayerPrefab (CharacterId playerId)
	{
		// The path is "Players/Prefabs/Player" followed by the character's enum name.
		var prefabPath = string.Format("{0}/{1}{2}", PlayerPrefabDirectoryInResources, PlayerPrefabPrefix, playerId.ToString());
		return Resources.Load<GameObject>(prefabPath);
	}
	
	/// <summary>
	/// A costume's model by name, e.g. "Players/Models/AliDefault"; null when absent.
	/// </summary>
	public static GameObject LoadPlayerModelPrefab (string modelName)
	{
		var prefabPath = string.Format("{0}/{1}", PlayerModelDirectoryInResources, modelName);
		return Resources.Load<GameObject>(prefabPath);
	}
}

/// <summary>
/// Filled by XML deserialization; hpUpgradeInfo and weaponUpgradeInfo give the base level, limit
/// and per-level cost used by UpgradeItem_HP and UpgradeItem_Weapon.
/// </summary>
[System.Serializable]
public class PlayerInfo
{
	public CharacterId id;
	public string name;
	public string weaponId;
	public UpgradeInfo hpUpgradeInfo;
	public UpgradeInfo weaponUpgradeInfo;
}
