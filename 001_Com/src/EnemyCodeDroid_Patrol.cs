/*
 * Brings the droid onto its patrol route. begin makes the nearest patrol waypoint current and, if
 * it is farther than one unit on the X-Z plane, asks the pathfinder for a path there. update
 * follows that path until the waypoint is reached. From then on the patrol mover steers, and the
 * droid walks straight at its current waypoint every update.
 */
using UnityEngine;
using Prime31.StateKit;
using Pathfinding;

public class EnemyCodeDroid_Patrol : SKState<EnemyCodeDroid>
{
    Transform nearestWaypoint;

    private float reachedNearestWaypointDistance = 1f;
    private bool reachedNearestWaypoint = false;

    public override void begin()
    {
        base.begin();

        _context.patrolMover.SetNearestWaypointAsCurrent();
        nearestWaypoint = _context.patrolMover.GetCurrentWaypoint();

        // Example: 0.8 units away gives 0.64 < 1, so the droid counts as arrived and no path is
        // requested.
        reachedNearestWaypoint = IsNearestWaypointReached();

        if (!reachedNearestWaypoint)
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, nearestWaypoint.position);
        }
    }

    public bool IsNearestWaypointReached()
    {
        Vector3 direceion = nearestWaypoint.position - _context.transform.position;
        direceion.y = 0f;
        return direceion.sqrMagnitude < Mathf.Pow(reachedNearestWaypointDistance, 2f);
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded &&
            !_context.isGrounded)
        {
            return;
        }

        bool isMoving = false;
        Vector3 targetDestination = new Vector3();

        // The flag latches: once true it is no longer rechecked, and the patrol mover keeps
        // control for the rest of the state.
        if (!reachedNearestWaypoint)
        {
            reachedNearestWaypoint = IsNearestWaypointReached();
        }

        if (reachedNearestWaypoint)
        {
            _context.patrolMover.UpdatMover();

            var currenWaypoint = _context.patrolMover.GetCurrentWaypoint();

            targetDestination = currenWaypoint.position;

            isMoving = true;
        }
        else if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            targetDestination = _context.pathfinderMover.GetCurrentWaypoint();

            isMoving = true;
        }

        // With the waypoint not reached and no path, nothing pushes the droid this update.
        if (isMoving)
        {
            _context.LookAt(targetDestination, true);

            _context.movementSpeed = _context.walkSpeed;
            _context.accel = _context.walkAccel;
            _context.velocity += _context.transform.forward * _context.accel * deltaTime;
        }
    }
}
