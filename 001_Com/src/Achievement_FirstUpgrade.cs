/*
 * Tracks the first-upgrade achievement: while incomplete it listens for NewUpgrade messages, and
 * progress is 1 once the saved upgrade count exceeds zero.
 */
using UnityEngine;

public class Achievement_FirstUpgrade : AchievementObject
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener<UpgradeItem> ("NewUpgrade", OnNewUpgrade);
		}
	}

	private void OnNewUpgrade(UpgradeItem upgradeItem)
	{
		OnProgressUpdated(); 
	}

	public override bool IsRevealed()
	{
		return true;
	}

	public override float GetCurrentProgress()
	{
		if (GameDataManager.gameData.gameStatistics.upgradeCount > 0) {
			return 1;
		} else {
			return 0;
		}
	}		
}
