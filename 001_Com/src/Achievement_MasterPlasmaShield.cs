/*
 * Achievement whose progress is the saved PlasmaShield block count, re-read on each
 * BlockWithPlasmaShield message; it is revealed once the gadget is unlocked.
 */
using UnityEngine;

public class Achievement_MasterPlasmaShield : Achievement_Gadget
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener ("BlockWithPlasmaShield", OnBlockWithPlasmaShield);
		}
	}

	private void OnBlockWithPlasmaShield()
	{
		OnProgressUpdated(); 
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.blockCount_PlasmaShield;
	}		
}
