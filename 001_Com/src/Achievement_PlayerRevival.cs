/*
 * One-off, always-revealed achievement: while incomplete it listens for PlayerRevived, and
 * progress goes from 0 to 1 once the saved revival count is positive.
 */
using UnityEngine;

public class Achievement_PlayerRevival : AchievementObject
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener ("PlayerRevived", OnPlayerRevived);
		}
	}

	private void OnPlayerRevived()
	{
		OnProgressUpdated(); 
	}

	public override bool IsRevealed()
	{
		return true;
	}

	public override float GetCurrentProgress()
	{
		if (GameDataManager.gameData.gameStatistics.playerRevivalCount > 0) {
			return 1;
		} else {
			return 0;
		}
	}		
}
