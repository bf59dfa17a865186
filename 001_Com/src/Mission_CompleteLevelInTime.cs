using System.Linq;
using UnityEngine;

// Class that handles this type of mission:
// When XXX level is completed in XXX seconds.
public class Mission_CompleteLevelInTime : MissionObject {
    private int level;
    private float targetTime;

    public override void Initialize(MissionRecord missionRecord) {
        base.Initialize(missionRecord);

        // Get parameters from mission info.
        var missionInfo = this.missionInfo as MissionInfo_CompleteLevelInTime;
        level = missionInfo.level;
        // For this mission type targetProgress doubles as the time limit in seconds.
        targetTime = missionInfo.targetProgress;
    }

    public override void OnSceneLoaded() {
        base.OnSceneLoaded();

        // Ask the game controller to call the OnLevelCompleted method everytime a level is completed.
        if (!missionRecord.isCompleted && LevelInfoManager.GetCurrentLevel() == level) {
            Messenger.AddListener("LevelCompleted", OnLevelCompleted);
        }
    }

    // Called when certain level has been completed.
    private void OnLevelCompleted() {
        // Make sure the target time has been reached.
        if (Singleton<GameManager>.instance.levelClearTime <= targetTime) {
            // Success in time jumps straight to full progress; a slower clear leaves progress
            // unchanged.
            missionRecord.progress = missionInfo.targetProgress;
            OnProgressUpdated();
        }
    }
}
