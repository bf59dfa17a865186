/*
 * Achievement whose progress is the saved count of walls broken with ArmorCharge, re-read on each
 * BreakWallWithArmorCharge message while incomplete.
 */
using UnityEngine;

public class Achievement_MasterArmorCharge : Achievement_Gadget
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener ("BreakWallWithArmorCharge", OnBreakWallWithArmorCharge);
		}
	}

	private void OnBreakWallWithArmorCharge()
	{
		OnProgressUpdated(); 
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.destroyedWallCount_ArmorCharge;
	}		
}
