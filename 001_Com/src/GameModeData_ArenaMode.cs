/*
 * Arena mode stays locked until the target level is completed.
 */
using UnityEngine;

public class GameModeData_ArenaMode : GameModeData {
	public int targetLevelToUnlock;

	public override bool IsLocked() {
		return !GameDataManager.gameData.IsLevelCompleted(targetLevelToUnlock);
	}
}
