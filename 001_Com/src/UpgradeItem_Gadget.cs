/*
 * Upgrade whose level is the gadget's stored level in the game data, while its base level, limit
 * and per-level cost come from the gadget's info looked up by gadgetId. Upgrade raises the level,
 * counts the upgrade and broadcasts NewUpgrade; Downgrade lowers the level but not below 1.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeItem_Gadget : UpgradeItem
{
	public GadgetId gadgetId;
	
	public override string id
	{
		get
		{
			return gadgetId.ToString();
		}
	}
	
	public override int baseLevel
	{
		get
		{
			var info = GadgetInfoManager.GetGadgetInfo(gadgetId);
			return info.upgradeInfo.baseLevel;
		}
	}
	
	public override int currentLevel
	{
		get
		{
			var stats = GameDataManager.gameData.GetGadgetStatsData(gadgetId);
			return stats.level;
		}
	}
	
	public override int levelLimit
	{
		get
		{
			var info = GadgetInfoManager.GetGadgetInfo(gadgetId);
			return info.upgradeInfo.limit;
		}
	}
	
	public override int upgradeCost
	{
		get
		{
			var info = GadgetInfoManager.GetGadgetInfo(gadgetId);
			return info.upgradeInfo.GetCostForLevel(currentLevel + 1);
		}
	}
	
	/// <summary>
	/// Neither checks CanUpgrade nor spends currency, so callers must do both first.
	/// </summary>
	public override void Upgrade ()
	{
		var stats = GameDataManager.gameData.GetGadgetStatsData(gadgetId);
		stats.level++;
		GameDataManager.gameData.gameStatistics.upgradeCount++;
		Messenger.Broadcast<UpgradeItem>(GameMessages.NewUpgrade, this);
	}
	
	public override void Downgrade ()
	{
		var stats = GameDataManager.gameData.GetGadgetStatsData(gadgetId);
		// Level 1 is the floor; at 1 a downgrade does nothing.
		if (stats.level > 1)
		{
			stats.level--;
		}
	}
}
