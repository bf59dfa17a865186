/*
 * Achievement whose progress is the saved count of enemies destroyed with YoyoBounce, re-read on
 * each DestroyedEnemyWithYoyoBounce message while incomplete.
 */
using UnityEngine;

public class Achievement_MasterYoyoBounce : Achievement_Gadget
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener ("DestroyedEnemyWithYoyoBounce", OnDestroyEnemyWithYoyoBounce);
		}
	}

	private void OnDestroyEnemyWithYoyoBounce()
	{
		OnProgressUpdated(); 
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.destroyedEnemyCount_YoyoBounce;
	}		
}
