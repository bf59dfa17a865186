/*
 * Upgrade whose level is the character's stored weaponLevel, while its base level, limit and
 * per-level cost come from the character's weaponUpgradeInfo. Its id is the weaponId that the
 * loader sets. Upgrade raises the level, counts it and broadcasts NewUpgrade; Downgrade lowers it
 * but not below 1.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeItem_Weapon : UpgradeItem
{
	public string weaponId;
	
	public override string id
	{
		get
		{
			return weaponId;
		}
	}
	
	public override int baseLevel
	{
		get
		{
			var info = PlayerInfoManager.GetPlayerInfo(playerId);
			return info.weaponUpgradeInfo.baseLevel;
		}
	}
	
	public override int currentLevel
	{
		get
		{
			var stats = GameDataManager.gameData.GetPlayerStatsData(playerId);
			return stats.weaponLevel;
		}
	}
	
	public override int levelLimit
	{
		get
		{
			var info = PlayerInfoManager.GetPlayerInfo(playerId);
			return info.weaponUpgradeInfo.limit;
		}
	}
	
	public override int upgradeCost
	{
		get
		{
			var info = PlayerInfoManager.GetPlayerInfo(playerId);
			return info.weaponUpgradeInfo.GetCostForLevel(currentLevel + 1);
		}
	}
	
	/// <summary>
	/// Neither checks CanUpgrade nor spends currency, so callers must do both first.
	/// </summary>
	public override void Upgrade ()
	{
		var stats = GameDataManager.gameData.GetPlayerStatsData(playerId);
		stats.weaponLevel++;
		GameDataManager.gameData.gameStatistics.upgradeCount++;
		Messenger.Broadcast<UpgradeItem>(GameMessages.NewUpgrade, this);
	}
	
	public override void Downgrade ()
	{
		var stats = GameDataManager.gameData.GetPlayerStatsData(playerId);
		// Level 1 is the floor; at 1 a downgrade does nothing.
		if (stats.weaponLevel > 1)
		{
			stats.weaponLevel--;
		}
	}
}
