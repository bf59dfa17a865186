using System.Linq;
using UnityEngine;

// Class that handles this type of mission:
// Destroy XXX XXX.
public class Mission_DestroyEnemy : MissionObject {
    private EnemyId enemyId;

    public override void Initialize(MissionRecord missionRecord) {
        base.Initialize(missionRecord);

        // Get parameters from mission info.
        var missionInfo = this.missionInfo as MissionInfo_DestroyEnemy;
        enemyId = missionInfo.enemyId;
    }

    public override void OnSceneLoaded() {
        base.OnSceneLoaded();

        // Subscribe to the event that is fired when an enemy is destroyed.
        if (!missionRecord.isCompleted) {
            Messenger.AddListener<Enemy>("EnemyDestroyedByPlayer", OnEnemyDestroyedByPlayer);
        }
    }

    // Called when an enemy is destroyed.
    private void OnEnemyDestroyedByPlayer(Enemy enemy) {
        // Update progress.
        if (enemy.enemyId == enemyId) {
            missionRecord.progress += 1;
            OnProgressUpdated();
        }
    }
}
