/*
 * Achievement whose progress is the saved usageTime_IRIS statistic, re-read whenever a UseGadget
 * message names this achievement's gadgetId.
 */
using UnityEngine;

public class Achievement_MasterIRIS : Achievement_Gadget
{
	public override void OnSceneLoaded()
	{
		base.OnSceneLoaded();

		if (!isCompleted) {
			Messenger.AddListener<GadgetId> ("UseGadget", OnUseGadget);
		}
	}

	private void OnUseGadget(GadgetId gadgetId)
	{
		if (gadgetId != this.gadgetId) return;
		OnProgressUpdated(); 
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.usageTime_IRIS;
	}		
}
