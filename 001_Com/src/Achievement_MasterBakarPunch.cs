/*
 * Achievement for enemies destroyed with BakarPunch: revealed once Bakar has debuted, and while
 * incomplete each DestroyEnemyWithBakarPunch message refreshes progress from the saved count.
 */
using UnityEngine;

public class Achievement_MasterBakarPunch : AchievementObject
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener ("DestroyEnemyWithBakarPunch", OnDestroyEnemyWithBakarPunch);
		}
	}

	private void OnDestroyEnemyWithBakarPunch()
	{
		OnProgressUpdated(); 
	}

	public override bool IsRevealed()
	{
		return GameDataManager.gameData.IsCharacterDebuted (CharacterId.Bakar);
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.destroyedEnemyCount_BakarPunch;
	}		
}
