using UnityEngine;

public abstract class PlayerWeapon : MonoBehaviour {
    public Entity ownerEntity;
    public LayerMask targetLayers;
    public LayerMask obstacleLayers;

    protected Transform nearestTarget;

    public int level = 1;
    public bool autoLockOn = true;
    public float targetDetectionRadius = 9f;//The radius to find targets;
    public float targetRangeAngle = 120f;//The cone angle of front part of player (facing direction) to set as the valid target area.
    public float lineOfSightRadius = 0.5f;//The diameter of raycast sphere to check target and obstacle visibility

    public abstract void OnActionButtonDown();
    public abstract void OnActionButtonPressed();
    public abstract void OnActionButtonUp();

    /// <summary>
    /// Clears the lock-on marker so it does not stay on screen after a weapon change.
    /// </summary>
    protected virtual void OnDisable() {
        if(Singleton<LockOnController>.instance != null)
            Singleton<LockOnController>.instance.SetTarget(null);
    }

    protected virtual void Update() {
        // Searches again every frame; the nearest target is shared with subclasses and the lock-on
        // marker.
        if(autoLockOn) {
            nearestTarget = FindNearestTarget();
            Singleton<LockOnController>.instance.SetTarget(nearestTarget);
        }
    }

    protected bool IsInLineOfSight(Transform target) {
        RaycastHit hitInfo;

        Vector3 fromSelf = target.position - transform.position;
        // Blocked if an obstacle other than the target is between the weapon and the target.
        if(Physics.SphereCast(transform.position, lineOfSightRadius, fromSelf, out hitInfo, fromSelf.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore) && hitInfo.collider.transform != target)
            return false;

        //for extra precision
        if(Physics.SphereCast(target.position, lineOfSightRadius, -fromSelf, out hitInfo, fromSelf.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore) && hitInfo.collider.transform != ownerEntity.transform)
            return false;

        return true;
    }

    protected Transform FindNearestTarget() {
        Collider[] colliders = Physics.OverlapSphere(ownerEntity.transform.position, targetDetectionRadius, targetLayers);

        if(colliders == null || colliders.Length == 0)
            return null;

        Transform nearestTarget = null;
        float nearestTargetDistanceSqr = Mathf.Infinity;

        for(int i = 0; i < colliders.Length; i++) {
            Transform target = colliders[i].transform;

            IHitable hitable = target.GetComponent<IHitable>();
            if(hitable == null || !hitable.canHit)
                continue;

            Vector3 toTarget = target.position - ownerEntity.transform.position;
            // Vector3.Angle is measured from the forward axis, so half the cone lies on either side.
            float targetAngle = Vector3.Angle(toTarget, ownerEntity.transform.forward);

            //Stop here if the target is not in front player
            if(targetAngle > targetRangeAngle / 2)
                continue;

            if(!IsInLineOfSight(target))
                continue;

            //If above checks pass add it into the final list
            float targetDistanceSqr = toTarget.sqrMagnitude;
            if(targetDistanceSqr < nearestTargetDistanceSqr) {
                nearestTargetDistanceSqr = targetDistanceSqr;
                nearestTarget = target;
            }
        }

        return nearestTarget;
    }
}
