/*
 * Achievement for enemies stunned with PawStrike: revealed once Comot has debuted, and while
 * incomplete each StunEnemyWithPawStrike message refreshes progress from the saved stun count.
 */
using UnityEngine;

public class Achievement_MasterPawStrike : AchievementObject
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener ("StunEnemyWithPawStrike", OnStunEnemyWithComotScratch);
		}
	}

	private void OnStunEnemyWithComotScratch()
	{
		OnProgressUpdated(); 
	}

	public override bool IsRevealed()
	{
		return GameDataManager.gameData.IsCharacterDebuted (CharacterId.Comot);
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.stunnedEnemyCount_PawStrike;
	}		
}
