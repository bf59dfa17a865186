/*
 * Walks the droid to inspectPosition while watching for its current target, and switches to Seek
 * as soon as that target is in line of sight. The path is requested on the first grounded update
 * after entry. Once the path end is reached, or no path exists, the droid stands still. After
 * targetLostIdleDuration seconds of standing it clears the target and returns to Standby.
 */
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeDroid_Alert : SKState<EnemyCodeDroid>
{
    /// <summary>
    /// begin leaves this unchanged, so its value must already be in place when the first grounded
    /// update requests the path.
    /// </summary>
    public Vector3 inspectPosition;

    private bool isPathToInspectPositionStarted = false;
    private float elapsedIdleTime = 0;

    public override void begin()
    {
        base.begin();

        _context.movementSpeed = 0;
        isPathToInspectPositionStarted = false;
        elapsedIdleTime = 0;
    }

    public override void update(float deltaTime)
    {
        // For a grounded-only droid in the air the whole update is skipped, so no path is
        // requested and idle time does not grow.
        if (_context.shouldStayGrounded &&
            !_context.isGrounded)
        {
            return;
        }

        if (_context.currentTarget != null &&
            _context.IsTargetInLineOfSight(_context.currentTarget.transform))
        {
            // Found target. Attack now!
            _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
            return;
        }

        // Only one path request is made per entry, because begin clears this flag.
        if (!isPathToInspectPositionStarted)
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, inspectPosition);
            isPathToInspectPositionStarted = true;
        }

        if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            if (_context.pathfinderMover.reachedPathEnd)
            {
                _context.movementSpeed = 0;
                // Idle time grows only while standing at the path end and is reset to 0 whenever
                // the droid walks again. With targetLostIdleDuration 3, it gives up 3 seconds
                // after arriving.
                elapsedIdleTime += deltaTime;

                if (elapsedIdleTime > _context.targetLostIdleDuration)
                {
                    _context.currentTarget = null;
                    _context.stateMachine.changeState<EnemyCodeDroid_Standby>();
                }
            }
            else
            {
                elapsedIdleTime = 0;

                var nextWaypoint = _context.pathfinderMover.GetCurrentWaypoint();

                _context.LookAt(nextWaypoint, true);

                _context.movementSpeed = _context.walkSpeed;
                _context.accel = _context.walkAccel;
                _context.velocity += _context.transform.forward * _context.accel * deltaTime;
            }
        }
        else
        {
            // No path reaches the inspect position: the droid waits where it stands, as at a path end.
            elapsedIdleTime += deltaTime;

            if (elapsedIdleTime > _context.targetLostIdleDuration)
            {
                _context.currentTarget = null;
                _context.stateMachine.changeState<EnemyCodeDroid_Standby>();
            }
        }
    }
}
