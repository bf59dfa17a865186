/*
 * A weapon that spawns a pooled scratch at an offset in front of it, at most once every
 * scratchInterval seconds. The scratch prefab is chosen by the weapon's level.
 */
using UnityEngine;

public class CatWeapon : PlayerWeapon {
    public Vector3 scratchPositionOffset;
    public CatWeaponLevelStats[] statsList;

    float lastScratchTime;
    public float scratchInterval = 1f;

    public override void OnActionButtonDown() {
        if((Time.time - lastScratchTime) > scratchInterval)
            Scratch();
    }

    public override void OnActionButtonPressed() {

    }

    public override void OnActionButtonUp() {

    }

    void Scratch() {
        lastScratchTime = Time.time;

        CatWeaponLevelStats stats = LevelStatsUtility.GetCurrentStats(statsList, level);
        CatScratch createdScratch = ObjectPool.Spawn(stats.scratchPrefab);
        // The offset is rotated by the weapon's rotation, so it is measured along the weapon's own
        // axes.
        createdScratch.transform.position = transform.position + transform.rotation * scratchPositionOffset;
        createdScratch.transform.rotation = transform.rotation;
    }
}
