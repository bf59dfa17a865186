/*
 * A stationary enemy that shoots a player it picked up through its trigger or that hurt it. Each
 * frame it drops an inactive or invisible target; within firingDistance it fires at most once per
 * firingInterval and turns toward the target.
 */
using UnityEngine;

public class Turret : Enemy
{
    public float firingDistance = 5f;
    public float firingInterval = 0.3f;
    public float rotateSpeed = 20f;
    public ProjectileWeapon weapon;
    public LayerMask obstacleLayers = -1;
    public bool freezeRotationY; 
    public Entity currentTarget {get;set;}

    void Update()
    {
        UpdateAction();
    }

    void UpdateAction()
    {
        // Clearing a deactivated target lets the turret pick up a new player on the next trigger
        // entry.
        if (currentTarget == null || !currentTarget.gameObject.activeInHierarchy)
        {
            currentTarget = null;
            return;
        }

        if (currentTarget.invisible)
        {
            currentTarget = null;
            return;
        }

        bool inFiringDistance = false;
        Vector3 lookDirection = currentTarget.transform.position - transform.position;
        // Squared lengths are compared: with the default 5, anything under 5 units is in range.
        if (lookDirection.sqrMagnitude < Mathf.Pow(firingDistance, 2))
        {
            inFiringDistance = true;
        }

        if (inFiringDistance)
        {
            // Shots follow the current vector to the target, not the turret's facing, so they do
            // not wait for the turn to finish.
            if (Time.time - weapon.lastFiringTime > firingInterval)
            {
                weapon.Fire(lookDirection);
            }
            LookAt(currentTarget.transform.position);
        }
    }

    public void LookAt(Vector3 targetPosition)
    {
        Vector3 direction = targetPosition - transform.position;
        // freezeRotationY keeps the turret upright by turning only around the vertical axis;
        // otherwise it also tilts toward the target.
        if (freezeRotationY) direction.y = 0;
        if (direction == Vector3.zero)
        {
            return;
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction, Vector3.up), rotateSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Any hit on obstacleLayers other than the target's own object means no line of sight.
    /// </summary>
    public bool IsCurrentTargetInLineOfSight()
    {
        if (currentTarget == null)
        {
            return false;
        }

        Vector3 direction = currentTarget.transform.position - transform.position;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, direction, out hit, direction.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.gameObject != currentTarget.gameObject)
            {
                return false;
            }
        }

        return true;
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        // A player is picked only while no target is set; the first to enter stays targeted until
        // cleared.
        if (currentTarget == null)
        {
            PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
            if (player != null)
            {
                currentTarget = player;
            }
        }
    }

    protected override void OnHurt(Entity attacker)
    {
        base.OnHurt(attacker);
        // A player attacker always replaces the current target, whatever its distance.
        if (attacker is PlayerEntity)
        {
            currentTarget = attacker;
        }
    }
}
