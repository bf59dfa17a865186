/*
 * Opens the daily reward panel in the scene, but only while the game data says the reward is still
 * claimable.
 */
using System.Collections;
using UnityEngine;

public class DailyRewardEvent : GameEventObject
{
	public override IEnumerator Play ()
	{
		if (!GameDataManager.gameData.CanClaimDailyReward()) {
			yield break; // Already claimed
		}
		
		var panelController = FindObjectOfType<DailyRewardPanelController> ();
		if (panelController != null) {
			panelController.Show ();
		}
	}
}
