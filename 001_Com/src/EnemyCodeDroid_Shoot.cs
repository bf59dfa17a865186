/*
 * Holds the droid in place and fires the projectile weapon at the current target. begin subscribes
 * to HurtEvent and starts shooting. For startShootDelay seconds the droid only turns toward the
 * target; after that, each update checks line of sight and range and fires once per
 * firingInterval. Losing the target, sight or range sends it to Seek. A hurt event starts a
 * coroutine that waits out isHurt and then moves to AttackDecision. end unsubscribes, ends
 * shooting and stops that coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeDroid_Shoot : SKState<EnemyCodeDroid>
{
    private float startShootDelay = 0.5f;

    private float startShootTime;
    private float lastFiringTime;
    private float lastSeekPathTime;
    private Coroutine waitForHurtEndCoroutine;

    public override void begin()
    {
        base.begin();

        // Removing the handler before adding it keeps a re-entered state from handling each hurt
        // event twice.
        _context.HurtEvent -= OnHurt;
        _context.HurtEvent += OnHurt;

        _context.movementSpeed = 0;
        startShootTime = -1f;
        // -1 lets the first interval check pass as soon as the start delay is over, for any
        // firingInterval below Time.time + 1.
        lastFiringTime = -1f;

        StartShoot();
    }

    public override void end()
    {
        base.end();

        _context.HurtEvent -= OnHurt;

        _context.EndShoot();

        if (waitForHurtEndCoroutine != null) { _context.StopCoroutine(waitForHurtEndCoroutine); }
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded &&
            !_context.isGrounded)
        {
            _context.EndShoot();
            return;
        }

        if (_context.currentTarget == null)
        {
            _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
            return;
        }

        UpdateShooting(deltaTime);
    }

    void StartShoot()
    {
        startShootTime = Time.time;

        _context.StartShoot();
    }

    void UpdateShooting(float deltaTime)
    {
        Entity target = _context.currentTarget;

        if (target == null)
        {
            _context.EndShoot();
            return;
        }

        Vector3 lookAtPosition = target.transform.position;

        _context.LookAt(lookAtPosition, true);

        // During the delay the droid only turns; sight and range are not checked yet.
        if (Time.time - startShootTime > startShootDelay)
        {
            if (!_context.IsTargetInLineOfSight(target.transform))
            {
                // Lost sight of target, back to seek state
                _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
                return;
            }

            // Calculate distance from enemy to target on X-Z plane
            Vector3 distanceVector = target.transform.position - _context.transform.position;
            distanceVector.y = 0f;

            bool isTargetInShootingRange = distanceVector.sqrMagnitude < Mathf.Pow(_context.shootRange, 2f);
            // The state is left only beyond shootRange plus extraShootRange. With shootRange 10
            // and extraShootRange 2, the droid keeps firing until the target is 12 units away
            // horizontally.
            bool isTargetInExtraShootingRange = distanceVector.sqrMagnitude < Mathf.Pow(_context.shootRange + _context.extraShootRange, 2f);

            if (!isTargetInShootingRange &&
                !isTargetInExtraShootingRange)
            {
                // Out of shooting range now, back to seek state
                _context.stateMachine.changeState<EnemyCodeDroid_Seek>();
                return;
            }

            // In shooting range
            if (isTargetInExtraShootingRange)
            {
                _context.movementSpeed = 0;

                // Max shooting range is bigger, we only stop shooting if target is out of maximum shooting range
                if (Time.time - lastFiringTime > _context.firingInterval)
                {
                    // Calculate firing direction
                    Vector3 firingDirection = lookAtPosition - _context.projectileWeapon.firingPoint.position;

                    // Constraint firing direction in vertical plane
                    Vector3 targetPlaneNormal = Vector3.Cross(_context.projectileWeapon.firingPoint.forward, Vector3.up);
                    firingDirection = Vector3.ProjectOnPlane(firingDirection, targetPlaneNormal);

                    _context.projectileWeapon.Fire(firingDirection);

                    lastFiringTime = Time.time;
                }
            }
        }
    }

    void OnHurt()
    {
        if (waitForHurtEndCoroutine != null)
        {
            _context.StopCoroutine(waitForHurtEndCoroutine);
        }

        // A new hurt restarts the wait, so only the end of the last hurt triggers the state
        // change.
        waitForHurtEndCoroutine = _context.StartCoroutine(WaitForHurtEnd());
    }

    IEnumerator<YieldInstruction> WaitForHurtEnd()
    {
        while (_context.isHurt)
        {
            yield return null;
        }

        _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
    }
}
