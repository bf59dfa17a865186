/*
 * Counts each dash start toward the AeroBoots statistic, then dashes.
 */
using UnityEngine;

public class DashBootsGadget : DashGadget
{
	protected override void OnDashStarted ()
	{
		GameDataManager.gameData.gameStatistics.usageCount_AeroBoots += 1;

		base.OnDashStarted ();
	}
}
