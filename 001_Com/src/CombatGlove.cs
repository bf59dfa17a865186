/*
 * A melee weapon that drives a combo attack through the animator controller and deals damage when
 * a hitbox reports a hit. Pressing the button starts an attack while grounded, or continues the
 * combo up to the level's maxHitCount. Holding the button turns the owner toward the nearest
 * target each frame. A hit scales the hitbox damage by the level's multiplier, pushes hurt targets
 * harder on the last hit, counts enemy kills and spawns a hit effect.
 */
using UnityEngine;

public class CombatGlove : PlayerWeapon {
    public PlayerCharacterController playerCharacterController;
    public PlayerAnimatorController_Bakar animatorController;
    public Transform[] hitBoxGroups;
    public HitBox[] hitBoxes;
    public CombatGloveLevelStats[] statsList;

    public float targetLockOnRotationSpeed = 20f;
    public float lastHitForceMultiplier = 3f;

    void Start() {
        for(int i = 0; i < hitBoxes.Length; i++) {
            HitBox hitbox = hitBoxes[i];
            // Each hitbox is given the owner entity and reports its hits to OnHitBoxHitTarget.
            hitbox.owner = ownerEntity;
            hitbox.HitTargetEvent += OnHitBoxHitTarget;
        }
    }

    protected override void OnDisable() {
        base.OnDisable();
        // Disabling the weapon mid-attack also switches every hitbox group off.
        ToggleHitBoxGroups(false);
    }

    public void ToggleHitBoxGroups(bool active) {
        for(int i = 0; i < hitBoxGroups.Length; i++) {
            hitBoxGroups[i].gameObject.SetActive(active);
        }
    }

    public override void OnActionButtonDown() {
        CombatGloveLevelStats stats = LevelStatsUtility.GetCurrentStats(statsList, level);
        int maxHitCount = stats.maxHitCount;

        if(animatorController.isAttacking) {
            if(animatorController.currentHitCount < maxHitCount) {
                animatorController.ContinueNextHit();
            }
        } else if(playerCharacterController.isGrounded) {
            animatorController.StartAttack();

            if(nearestTarget != null)
                LockOnTarget(nearestTarget, 1f);
        }
    }

    public override void OnActionButtonPressed() {
        //Rotate to face targeted enemy
        if(animatorController.isAttacking && nearestTarget != null) {
            // While the button is held the turn eases in, e.g. speed 20 with a 0.016 s frame moves
            // 0.32 of the way each frame.
            LockOnTarget(nearestTarget, targetLockOnRotationSpeed * GameTime.deltaTime);
        }
    }

    void LockOnTarget(Transform target, float t) {
        Vector3 targetDelta = target.transform.position - ownerEntity.transform.position;
        // The height difference is dropped, so the owner only turns about the vertical.
        targetDelta.y = 0f;
        ownerEntity.transform.rotation = Quaternion.Lerp(ownerEntity.transform.rotation, Quaternion.LookRotation(targetDelta, ownerEntity.transform.up), t);
    }

    public override void OnActionButtonUp() {

    }

    void OnHitBoxHitTarget(HitBox hitbox, Entity target) {
        CombatGloveLevelStats stats = LevelStatsUtility.GetCurrentStats(statsList, level);

        // Example: hitbox damage 10 with multiplier 1.3 gives 13.
        int damage = Mathf.RoundToInt(hitbox.damage * stats.damageMultiplier);
        // Stored before damage, so a kill is counted only when this hit destroys a target that was
        // still standing.
        bool wasDestroyed = target.isDestroyed;
        target.ApplyDamage(damage, target.transform.position, ownerEntity, hitbox.breakDefense, hitbox.hurtDuration);
        if(!wasDestroyed && target.isDestroyed && target is Enemy) {
            GameDataManager.gameData.gameStatistics.destroyedEnemyCount_BakarPunch += 1;
            Messenger.Broadcast(GameMessages.DestroyEnemyWithBakarPunch);
        }

        if(target.isHurt) {
            Vector3 hitForce = hitbox.GetHitForce();

            // The last hit is when the animator's hit count equals maxHitCount, e.g. the third hit
            // of a three-hit combo.
            bool isLastHit = animatorController.currentHitCount == stats.maxHitCount;
            if(isLastHit)
                hitForce *= lastHitForceMultiplier;

            target.AddForce(hitForce);
        }

        if(stats.hitEffectPrefab != null)
            ObjectPool.Spawn(stats.hitEffectPrefab, target.transform.position, Quaternion.identity);
    }
}
