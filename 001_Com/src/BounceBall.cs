/*
 * A projectile that flies straight at a fixed speed and bounces off colliders in
 * bounceObjectLayers. Each bounce spawns an effect, and the ball is killed after more than
 * maxBounceCount bounces or when it hits an entity. Each frame the base update runs first. Then
 * the step travelled since the last frame is raycast and reflected if it crossed a surface, and
 * finally the position moves along movementDirection. Initialize resets the bounce count and the
 * ray's starting point, and SetMovementDirection sets the heading.
 */
using UnityEngine;

public class BounceBall : Projectile {
    public float energyCost = 5f;
    public float speed = 10f;//in unit/second
    public float radius = 0.5f;
    public LayerMask bounceObjectLayers = -1;
    public int maxBounceCount = 3;//if the bullet already bounce x times, then destory it.
    public Transform bounceEffectPrefab;

    Vector3 previousPosition;
    Vector3 movementDirection;
    int bounceCount;

    public void Initialize() {
        bounceCount = 0;
        previousPosition = transform.position;
    }

    protected override void Update() {
        base.Update();
        CheckBounce();
        // Recorded before moving, so the next frame's raycast covers exactly the step taken below.
        previousPosition = transform.position;
        velocity = movementDirection * speed;
        transform.position += velocity * deltaTime;
    }

    void CheckBounce() {
        Vector3 processDelta = transform.position - previousPosition;

        RaycastHit hitInfo;
        // The ray spans the whole step since the last frame, not just the current position, and
        // trigger colliders are ignored.
        if(Physics.Raycast(previousPosition, processDelta, out hitInfo, processDelta.magnitude, bounceObjectLayers, QueryTriggerInteraction.Ignore)) {
            Vector3 normal = hitInfo.normal;
            // With the normal's vertical part removed, the reflection leaves the ball's vertical
            // motion as it was.
            normal.y = 0f;

            Vector3 refractionDirection = Vector3.Reflect(processDelta, normal);
            // The ball is set one radius from the hit point along the new direction, and the ray
            // origin is reset there.
            transform.position = hitInfo.point + refractionDirection.normalized * radius;
            previousPosition = transform.position;
            SetMovementDirection(refractionDirection);
            bounceCount++;

            // With maxBounceCount 3, bounces one to three spawn the effect and the fourth kills
            // the ball.
            if(bounceCount > maxBounceCount) {
                Kill(true);
            } else {
                if(bounceEffectPrefab != null)
                    ObjectPool.Spawn(bounceEffectPrefab, hitInfo.point);
            }
        }
    }

    public void SetMovementDirection(Vector3 movementDirection) {
        this.movementDirection = movementDirection.normalized;
    }

    protected override void OnHitTarget(Entity otherEntity) {
        base.OnHitTarget(otherEntity);
        // Counted only when the entity hit is an Enemy that is destroyed once the base hit
        // handling has run.
        if(otherEntity is Enemy && otherEntity.isDestroyed) {
            GameDataManager.gameData.gameStatistics.destroyedEnemyCount_YoyoBounce += 1;
            Messenger.Broadcast(GameMessages.DestroyEnemyWithYoyoBounce);
        }
        // Hitting any entity ends the ball, whereas walls only bounce it.
        Kill(true);
    }
}
