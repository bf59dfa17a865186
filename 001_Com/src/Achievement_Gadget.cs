/*
 * Base for gadget achievements, revealed once the saved data marks gadgetId unlocked.
 */
using UnityEngine;

public class Achievement_Gadget : AchievementObject
{
	public GadgetId gadgetId;

	public override bool IsRevealed()
	{
		return GameDataManager.gameData.IsGadgetUnlocked(this.gadgetId);
	}
}
