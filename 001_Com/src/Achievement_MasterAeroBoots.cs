/*
 * Achievement whose progress is the saved AeroBoots usage count, re-read on each UseGadget message
 * for its own gadgetId while incomplete.
 */
using UnityEngine;

public class Achievement_MasterAeroBoots : Achievement_Gadget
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
		// UseGadget fires for every gadget, so messages with other ids are ignored.
		if (gadgetId != this.gadgetId) return;
		OnProgressUpdated(); 
	}

	public override float GetCurrentProgress()
	{
		return GameDataManager.gameData.gameStatistics.usageCount_AeroBoots;
	}		
}
