using UnityEngine;

// Base class for objects that handles missions.
public abstract class MissionObject : MonoBehaviour {
    public string id { get; set; }
    public MissionRecord missionRecord { get; protected set; }
    public MissionInfo missionInfo { get; protected set; }

    /// <summary>
    /// Every subclass must call this first, since they read missionInfo from it.
    /// </summary>
    public virtual void Initialize(MissionRecord missionRecord) {
        this.missionRecord = missionRecord;
        id = missionRecord.id;
        missionInfo = MissionManager.GetMissionInfo(id);
    }

    // Called after the scene where the MissionObject is created is loaded.
    public virtual void OnSceneLoaded() { }

    /// <summary>
    /// The isCompleted flag makes completion fire once even if progress keeps rising.
    /// </summary>
    public virtual void OnProgressUpdated() {
        // Check if the mission is completed.
        if (!missionRecord.isCompleted && GetCurrentProgressPercent() >= 1.0f) {
            missionRecord.isCompleted = true;
            MissionManager.OnMissionCompleted(id);
        }
    }

    public virtual float GetCurrentProgressPercent() {
        // Clamped to 0..1, so over-counting cannot exceed full; progress 3 of target 5 gives 0.6.
        return Mathf.Clamp01(missionRecord.progress/missionInfo.targetProgress);
    }
}
