/*
 * Chases the current target by pathfinding at run speed, re-planning at most once every
 * seekPathInterval seconds. When the target is in line of sight and within the larger of
 * shootRange and throwGrenadeRange on the X-Z plane, control passes to AttackDecision. Without a
 * target, the droid heads once to the last known target position. After targetLostIdleDuration
 * seconds of standing still, UpdateIdle clears the target and returns to Standby. begin resets all
 * timers, so each entry starts fresh.
 */
using System;
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeDroid_Seek : SKState<EnemyCodeDroid>
{
    public float seekPathInterval = 0.5f;
    public float lostTargetDuration = 1f;

    private float lastSeekPathTime;
    private float elapsedIdleTime;
    private float elapsedTargetLostTime;
    private bool seekLastTargetPosition;

    public override void begin()
    {
        base.begin();

        // -1 makes the first throttle check pass at once: at Time.time 0 the gap is 1, which is
        // above the 0.5 default.
        lastSeekPathTime = -1f;
        elapsedIdleTime = 0;
        elapsedTargetLostTime = 0;
        seekLastTargetPosition = false;
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded &&
            !_context.isGrounded)
        {
            return;
        }

        var target = _context.currentTarget;

        bool shouldSeekPath = false;
        Vector3 targetDestination = new Vector3();

        if (target == null)
        {
            if (_context.lastTargetPosition != null)
            {
                // The last known position is sent to the pathfinder only on the first update
                // without a target. Later updates follow that path or idle.
                if (!seekLastTargetPosition)
                {
                    seekLastTargetPosition = true;
                    targetDestination = _context.lastTargetPosition.Value;
                    shouldSeekPath = true;
                }
                else if (!_context.pathfinderMover.HasPath())
                {
                    UpdateIdle(deltaTime);
                }
            }
            else if (!_context.pathfinderMover.HasPath())
            {
                // An old path's end counts the idle time below.
                UpdateIdle(deltaTime);
            }
        }

        if (target != null)
        {
            targetDestination = target.transform.position;
            shouldSeekPath = true;

            if (_context.IsTargetInLineOfSight(target.transform))
            {
                // Seeing the target resets the lost timer, so only a continuous loss longer than
                // lostTargetDuration counts.
                elapsedTargetLostTime = 0f;

                // Check if enemy is in attack range
                Vector3 direction = target.transform.position - _context.transform.position;
                direction.y = 0f;
                // Example: shootRange 6 and throwGrenadeRange 12 give 12, so AttackDecision takes
                // over under 12 horizontal units.
                float attackRange = Math.Max(_context.shootRange, _context.throwGrenadeRange);

                if (direction.sqrMagnitude < Mathf.Pow(attackRange, 2f))
                {
                    // To attack decision state
                    _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
                    return;
                }
            }
            else
            {
                elapsedTargetLostTime += deltaTime;

                if (elapsedTargetLostTime > lostTargetDuration)
                {
                    _context.LostCurrentTarget();
                }
            }
        }

        // Throttle calling SeekPath
        if (shouldSeekPath && Time.time - lastSeekPathTime > seekPathInterval)
        {
            _context.pathfinderMover.SeekPath(_context.transform.position, targetDestination);
            lastSeekPathTime = Time.time;
        }

        // Follow target
        bool isLookingAtWaypoint = false;
        Vector3 nextWaypoint = new Vector3();

        if (_context.pathfinderMover.HasPath())
        {
            _context.pathfinderMover.UpdateMover();

            if (_context.pathfinderMover.reachedPathEnd)
            {
                // At the path end with a live target the droid neither moves nor idles; it waits
                // for the next throttled SeekPath call.
                if (target == null)
                {
                    UpdateIdle(deltaTime);
                }
            }
            else
            {
                nextWaypoint = _context.pathfinderMover.GetCurrentWaypoint();
                isLookingAtWaypoint = true;
            }
        }

        if (isLookingAtWaypoint)
        {
            // Moving resets the idle timer, so the give-up delay counts only uninterrupted
            // standing.
            elapsedIdleTime = 0;

            _context.LookAt(nextWaypoint, true);

            _context.movementSpeed = _context.runSpeed;
            _context.accel = _context.runAccel;
            _context.velocity += _context.transform.forward * _context.accel * deltaTime;
        }
    }

    private void UpdateIdle(float deltaTime)
    {
        _context.movementSpeed = 0;
        elapsedIdleTime += deltaTime;

        // Standby then chooses Patrol or Idle on its next update.
        if (elapsedIdleTime > _context.targetLostIdleDuration)
        {
            _context.currentTarget = null;
            _context.stateMachine.changeState<EnemyCodeDroid_Standby>();
            return;
        }
    }
}
