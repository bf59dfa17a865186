/*
 * Upgrade whose level is the character's stored hpMax, while its base level, limit and per-level
 * cost come from the character's hpUpgradeInfo. Upgrade adds one to hpMax, counts the upgrade and
 * broadcasts NewUpgrade; Downgrade lowers hpMax but never below 1.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeItem_HP : UpgradeItem
{
	public const string Id = "HP";
	
	public override string id
	{
		get
		{
			return Id;
		}
	}
	
	public override int baseLevel
	{
		get
		{
			var info = PlayerInfoManager.GetPlayerInfo(playerId);
			return info.hpUpgradeInfo.baseLevel;
		}
	}
	
	public override int currentLevel
	{
		get
		{
			var stats = GameDataManager.gameData.GetPlayerStatsData(playerId);
			return stats.hpMax;
		}
	}
	
	public override int levelLimit
	{
		get
		{
			var info = PlayerInfoManager.GetPlayerInfo(playerId);
			return info.hpUpgradeInfo.limit;
		}
	}
	
	public override int upgradeCost
	{
		get
		{
			var info = PlayerInfoManager.GetPlayerInfo(playerId);
			return info.hpUpgradeInfo.GetCostForLevel(currentLevel + 1);
		}
	}
	
	/// <summary>
	/// Neither checks CanUpgrade nor spends currency, so callers must do both first.
	/// </summary>
	public override void Upgrade ()
	{
		var stats = GameDataManager.gameData.GetPlayerStatsData(playerId);
		stats.hpMax++;
		GameDataManager.gameData.gameStatistics.upgradeCount++;
		Messenger.Broadcast<UpgradeItem>(GameMessages.NewUpgrade, this);
	}
	
	public override void Downgrade ()
	{
		var stats = GameDataManager.gameData.GetPlayerStatsData(playerId);
		// hpMax 1 is the floor; at 1 a downgrade does nothing.
		if (stats.hpMax > 1)
		{
			stats.hpMax--;
		}
	}
}
