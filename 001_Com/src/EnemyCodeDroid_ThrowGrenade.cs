/*
 * Throws one grenade, timed by animation events. begin subscribes the handlers, stops the droid,
 * and spawns a pooled grenade held at grenadePositioner with collision off while the throw
 * animation plays. The release event unparents the grenade, aims it and launches it. The
 * completion event moves on to AttackDecision. A hurt recycles a grenade still in hand and waits
 * for isHurt to clear before going to AttackDecision. end recycles any held grenade and removes
 * all three subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31.StateKit;

public class EnemyCodeDroid_ThrowGrenade : SKState<EnemyCodeDroid>
{
    Coroutine waitForHurtEndCoroutine;
    /// <summary>
    /// Non-null only while the grenade is in hand; it is cleared on release or recycling, which
    /// also stops update from turning the droid.
    /// </summary>
    Grenade spawnedGrenade;

    public override void begin()
    {
        base.begin();

        // Removing before adding keeps a re-entered state from running each handler twice.
        _context.HurtEvent -= OnHurt;
        _context.HurtEvent += OnHurt;

        _context.animationController.ThrowOutGrenadeAnimationEvent -= OnThrowOutGrenade;
        _context.animationController.ThrowOutGrenadeAnimationEvent += OnThrowOutGrenade;

        _context.animationController.ThrowGrenadeAnimationCompletedEvent -= OnThrowGrenadeAnimationCompleted;
        _context.animationController.ThrowGrenadeAnimationCompletedEvent += OnThrowGrenadeAnimationCompleted;

        _context.movementSpeed = 0;

        SpawnGrenade();
    }

    public override void end()
    {
        base.end();

        DestroySpawnedGrenade();

        _context.HurtEvent -= OnHurt;
        _context.animationController.ThrowOutGrenadeAnimationEvent -= OnThrowOutGrenade;
        _context.animationController.ThrowGrenadeAnimationCompletedEvent -= OnThrowGrenadeAnimationCompleted;

        if (waitForHurtEndCoroutine != null) { _context.StopCoroutine(waitForHurtEndCoroutine); }
    }

    public override void update(float deltaTime)
    {
        if (_context.shouldStayGrounded &&
            !_context.isGrounded)
        {
            return;
        }

        // The droid keeps facing the target only until the grenade is released.
        if (_context.currentTarget != null &&
            spawnedGrenade != null)
        {
            _context.LookAt(_context.currentTarget.transform.position, true);
        }
    }

    void DestroySpawnedGrenade()
    {
        if (spawnedGrenade != null)
        {
            ObjectPool.Recycle(spawnedGrenade.gameObject);
            spawnedGrenade = null;
        }
    }

    void OnHurt()
    {
        if (waitForHurtEndCoroutine != null)
        {
            _context.StopCoroutine(waitForHurtEndCoroutine);
        }

        waitForHurtEndCoroutine = _context.StartCoroutine(WaitForHurtEnd());

        // A grenade already thrown is not touched here, because its reference was cleared at
        // release.
        DestroySpawnedGrenade();
    }

    IEnumerator<YieldInstruction> WaitForHurtEnd()
    {
        while (_context.isHurt)
        {
            yield return null;
        }

        _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
    }

    void SpawnGrenade()
    {
        _context.animationController.ThrowGrenade();

        spawnedGrenade = ObjectPool.Spawn<Grenade>(_context.grenadePrefab);
        spawnedGrenade.entityTag = _context.entityTag;

        spawnedGrenade.transform.SetParent(_context.grenadePositioner);
        spawnedGrenade.transform.localRotation = Quaternion.identity;
        spawnedGrenade.transform.localPosition = Vector3.zero;
        // Collision stays off only while the grenade is held; OnThrowOutGrenade turns it back on.
        spawnedGrenade.ToggleCollision(false);
    }

    void OnThrowOutGrenade()
    {
        // After a hurt has recycled the grenade, a later release event does nothing.
        if (spawnedGrenade == null)
        {
            return;
        }

        // Unparent from hand
        spawnedGrenade.transform.SetParent(null);
        spawnedGrenade.ToggleCollision(true);

        Vector3 target = new Vector3();

        if (_context.currentTarget != null)
        {
            target = _context.currentTarget.transform.position;

            Vector3 horizontalDirection = target - _context.transform.position;
            horizontalDirection.y = 0f;

            // Adjust target position a bit to closer
            target += -horizontalDirection.normalized * _context.throwTargetPositionOffset;
        }
        else
        {
            // Throw to forward direction
            target = _context.transform.position + _context.transform.forward * _context.defaultThrowDistance;
        }

        float gravity = -spawnedGrenade.gravity;
        // The launch starts from the grenade's hand position rather than the droid's origin, at
        // the fixed throwAngle.
        Vector3 initialVelocity = ProjectileTrajectoryHelper.CalculateProjectileVelocityWithAngle(_context.throwAngle,
                                                                                                    spawnedGrenade.transform.position,
                                                                                                    target,
                                                                                                    gravity);
        spawnedGrenade.SetVelocity(initialVelocity);

        // Spawn throwing target position indicator
        ObjectPool.Spawn<Transform>(_context.throwTargetPositionIndicatorPrefab, target + _context.throwTargetPositionIndicatorOffset);

        // Clearing the reference leaves the thrown grenade in flight, so end and OnHurt will not
        // recycle it.
        spawnedGrenade = null;
    }

    void OnThrowGrenadeAnimationCompleted()
    {
        _context.stateMachine.changeState<EnemyCodeDroid_AttackDecision>();
    }
}
