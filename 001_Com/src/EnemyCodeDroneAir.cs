/*
 * Makes the drone hover hoverHeight above the ground under it, and aims shots straight from the
 * firing point at the target, falling back to forward when there is no target.
 */
using UnityEngine;

public class EnemyCodeDroneAir : EnemyCodeDrone
{
    public float hoverHeight = 3f;
    public float damping = 1f;

    protected override void UpdateAction()
    {
        base.UpdateAction();

        UpdateHovering();
    }

    void UpdateHovering()
    {
        float height = hoverHeight;

        // Without a ground hit, the hover height is the absolute world y of hoverHeight.
        if (hitGround)
        {
            height = groundHit.point.y + hoverHeight;
        }

        // This works as a spring-like pull. Hovering 3 above ground at 0 while at y 1, with
        // damping 1 and dt 0.02, adds 0.04 upward. It runs after the base speed clamp, so this
        // frame's correction is not clamped.
        velocity.y += (height - transform.position.y) * damping * GameTime.deltaTime;
    }

    protected override Vector3 GetFiringDirection()
    {
        if (currentTarget != null)
        {
            return (currentTarget.transform.position - weapon.firingPoint.position).normalized;
        }

        return base.GetFiringDirection();
    }
}
