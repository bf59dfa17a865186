/*
 * Walks the droid back to its start position with the pathfinder, then turns it to its start
 * rotation with a one-second tween. begin decides whether a path is needed. update steers along
 * the path until the droid is within one unit horizontally, then stops it and starts the tween,
 * after which update does nothing more. end kills the tween so it cannot keep rotating the droid
 * after the state changes.
 */
using UnityEngine;
using DG.Tweening;
using Prime31.StateKit;

public class EnemyCodeDroid_Idle : SKState<EnemyCodeDroid>
{
    private Vector3 idlePosition;
    private Quaternion idleRotation;
    /// <summary>
    /// This is compared squared against the X-Z distance, so 1 means under 1 squared unit, and
    /// height differences are ignored.
    /// </summary>
    private float reachIdlePositionDistance = 1f;
    private bool reachedIdlePosition = false;
    private float idleRotationTweenDuration = 1f;
    private Tween idleRotationTween;

    public override void begin()
    {
        base.begin();

        idlePosition = _context.startPosition;
        idleRotation = _context.startRotation;

        // If the droid is already within range at entry, no path is sought and every update
        // returns at once.
        reachedIdlePosition = ReachedIdlePosition();

        if (!reachedIdlePosition)
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, idlePosition);
        }
    }

    public override void end()
    {
        base.end();

        if (idleRotationTween != null)
        {
            idleRotationTween.Kill();
        }
    }

    bool ReachedIdlePosition()
    {
        Vector3 direceion = idlePosition - _context.transform.position;
        direceion.y = 0f;
        return direceion.sqrMagnitude < Mathf.Pow(reachIdlePositionDistance, 2f);
    }

    public override void update(float deltaTime)
    {
        if (reachedIdlePosition)
        {
            return;
        }

        // The check is repeated each update until it first passes, after which the early return
        // above takes over.
        reachedIdlePosition = ReachedIdlePosition();

        if (reachedIdlePosition)
        {
            _context.movementSpeed = 0;

            // The tween is stored so end can kill it when the state is left.
            idleRotationTween = _context.transform.DORotateQuaternion(idleRotation, idleRotationTweenDuration);
        }
        else if (_context.pathfinderMover.HasPath())
        {
            // Return to start position
            _context.pathfinderMover.UpdateMover();

            // At the path end without being within one unit of home, the droid stops there.
            if (_context.pathfinderMover.reachedPathEnd)
            {
                _context.movementSpeed = 0;
            }
            else
            {
                var nextWaypoint = _context.pathfinderMover.GetCurrentWaypoint();

                _context.LookAt(nextWaypoint, true);

                _context.movementSpeed = _context.walkSpeed;
                _context.accel = _context.walkAccel;
                _context.velocity += _context.transform.forward * _context.accel * deltaTime;
            }
        }
    }
}
