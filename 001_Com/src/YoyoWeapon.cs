/*
 * A ranged weapon that throws a pooled yoyo ball at most once per throwInterval of unscaled time.
 * It aims at the nearest target, or at a point a fixed distance ahead when there is none. Each
 * throw adds to the usage statistic, turns the ball aside by a random offset, and spawns a fire
 * effect. It also attaches a swing effect to the owner and plays the throw animation. A swing
 * effect still active when the weapon is re-enabled is recycled after the next physics step.
 */
using System.Collections;
using UnityEngine;

public class YoyoWeapon : PlayerWeapon {
    public PlayerAnimatorController_Ali playerAnimatorController;
    public YoyoWeaponLevelStats[] statsList;

    public Transform fireEffectPrefab;
    public Transform swingEffectPrefab;
    public Vector3 swingEffectOffset;

    public float throwInterval = 0.2f;
    public float throwDistance = 5f;
    public float randomRotationOffset = 20f;

    float lastThrownTime;
    Transform createdSwingEffect;

    void OnEnable() {
        if(createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf)
            StartCoroutine(DelayRemoveCreatedSwingEffect());
    }

    IEnumerator DelayRemoveCreatedSwingEffect() {
        // Waits one physics step before recycling, and the check is repeated because the effect
        // may have been deactivated during the wait.
        yield return new WaitForFixedUpdate();
        if(createdSwingEffect != null && createdSwingEffect.gameObject.activeSelf) {
            ObjectPool.Recycle(createdSwingEffect.gameObject);
            createdSwingEffect = null;
        }
    }

    public override void OnActionButtonDown() {
        // Unscaled time keeps the throw rate the same whatever the time scale.
        if((Time.unscaledTime - lastThrownTime) > throwInterval)
            Throw(nearestTarget);
    }

    public override void OnActionButtonPressed() {

    }

    public override void OnActionButtonUp() {

    }

    public void Throw(Transform target) {
        lastThrownTime = Time.unscaledTime;
        GameDataManager.gameData.gameStatistics.usageCount_YoyoBlast += 1;

        Vector3 targetPosition = new Vector3();
        if(target != null) {
            targetPosition = target.position;
        } else {
            // Without a target, the aim point is throwDistance along the weapon's forward.
            targetPosition = transform.position + transform.forward * throwDistance;
        }

        YoyoWeaponLevelStats stats = LevelStatsUtility.GetCurrentStats(statsList, level);
        YoyoBall throwedYoyo = ObjectPool.Spawn(stats.yoyoBallPrefab, transform.position, Quaternion.identity);
        throwedYoyo.Initialize(ownerEntity, this, targetPosition);
        throwedYoyo.transform.LookAt(targetPosition);

        bool rightSideRotation = Random.value > 0.5f;
        // The ball first faces the aim point, then turns randomRotationOffset degrees left or
        // right about its own up axis, e.g. plus or minus 20.
        throwedYoyo.transform.Rotate(Vector3.up, rightSideRotation ? randomRotationOffset : -randomRotationOffset);

        ObjectPool.Spawn(fireEffectPrefab, transform.position, Quaternion.identity);

        if(swingEffectPrefab != null) {
            createdSwingEffect = ObjectPool.Spawn(swingEffectPrefab, ownerEntity.transform.position, Quaternion.identity);
            // Parented to the owner so the effect follows it, placed at swingEffectOffset in the
            // owner's local space.
            createdSwingEffect.SetParent(ownerEntity.transform);
            createdSwingEffect.localPosition = swingEffectOffset;
        }

        playerAnimatorController.ThrowYoyo();
    }
}
