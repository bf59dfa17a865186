/*
 * Achievement whose progress is the saved PawSprint usage count, re-read on each matching
 * UseGadget message while incomplete.
 */
using UnityEngine;

public class Achievement_MasterPawSprint : Achievement_Gadget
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
		// Uses of other gadgets are skipped.
		if (gadgetId != this.gadgetId) return;
		OnProgressUpdated(); 
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.usageCount_PawSprint;
	}		
}
