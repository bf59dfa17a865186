/*
 * Achievement whose progress is the saved YoyoShield block count, re-read on each
 * BlockWithYoyoShield message while incomplete.
 */
using UnityEngine;

public class Achievement_MasterYoyoShield : Achievement_Gadget
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener ("BlockWithYoyoShield", OnBlockWithYoyoShield);
		}
	}

	private void OnBlockWithYoyoShield()
	{
		OnProgressUpdated(); 
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.blockCount_YoyoShield;
	}		
}
