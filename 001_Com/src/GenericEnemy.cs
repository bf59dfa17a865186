/*
 * Base behaviour for an enemy that picks targets, tests whether it can see them, tracks the ground
 * beneath it and deals contact damage. Players entering its trigger become candidates. In each
 * Update, while the game has started and the enemy is neither hurt nor stunned,
 * DetectCurrentTarget picks the nearest visible candidate and keeps currentTargetPosition on it or
 * on its last known position; the ground state is then refreshed unless the rigidbody sleeps.
 * Being hurt by a player, a stun effect, and game completion or game over also change the target.
 * The virtual methods let subclasses replace each step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GenericEnemy : Enemy
{
    public int contactDamage = 1;
    public float contactDamageForce = 50;
    /// <summary>
    /// -1 sets every bit, so by default every layer blocks sight.
    /// </summary>
    public LayerMask obstacleLayers = -1;
    public LayerMask platformLayers = -1;
    /// <summary>
    /// Minimum dot product between the facing and the unit direction to a target; the default 0
    /// gives a 180 degree view cone, and 0.5 gives about 120 degrees.
    /// </summary>
    public float minVisionAngleDot;
    public float groundCheckRadius = 0.25f;
    /// <summary>
    /// Total probe reach; the spherecast itself travels groundCheckDistance minus
    /// groundCheckRadius, 1.25 units with defaults.
    /// </summary>
    public float groundCheckDistance = 1.5f;
    /// <summary>
    /// A cast hit nearer than this counts as grounded; farther hits only set hitGround.
    /// </summary>
    public float groundedDistance = 0.12f;
    public float rotateSpeed = 5f;
    public Transform groundCheckOrigin;
    public Vector3 velocity;
    public AlertIconController alertIcon;
    public CronDropper cronDropper;
    public VisibilityEventRelay mainRendererVisibilityRelay;
    public GameObject shadow;

    /// <summary>
    /// Players seen by the trigger or that hurt this enemy; entries are removed when they leave,
    /// are deactivated or are destroyed.
    /// </summary>
    protected List<Entity> potentialTargets = new List<Entity>();
    bool _isGrounded;
    /// <summary>
    /// True when the last probe hit anything, even too far away to count as grounded; groundHit
    /// then holds that hit.
    /// </summary>
    protected bool hitGround;
    protected RaycastHit groundHit;

    public Entity currentTarget { get; set; }
    /// <summary>
    /// Set whenever a target is seen or lost and never cleared here, so once set,
    /// currentTargetPosition keeps a value after the target is gone.
    /// </summary>
    public Vector3? lastTargetPosition { get; set; }
    public Vector3? currentTargetPosition { get; set; }
    public bool isGrounded
    {
        get { return _isGrounded; }
        set { _isGrounded = value; }
    }

    // ===================================================================
    // init

    protected virtual void Start()
    {
        // Unsubscribed in OnDestroy, which first checks that the manager singleton still exists.
        Singleton<GameManager>.instance.GameStateChangedEvent += OnGameStateChanged;
        if (mainRendererVisibilityRelay != null)
        {
            mainRendererVisibilityRelay.BecameVisibleEvent += OnVisible;
            mainRendererVisibilityRelay.BecameInvisibleEvent += OnInvisible;
        }

        // Matches the shadow to the renderer's visibility at start, because the relay events only
        // fire on later visibility changes.
        if (mainRenderer != null)
        {
            if (mainRenderer.isVisible) OnVisible(mainRendererVisibilityRelay);
            else OnInvisible(mainRendererVisibilityRelay);
        }

        // Sets the ground state before the first Update runs.
        UpdateGroundedState();
    }

    protected virtual void OnVisible(VisibilityEventRelay sender)
    {
        if (shadow != null)
        {
            shadow.SetActive(true);
        }
    }

    protected virtual void OnInvisible(VisibilityEventRelay sender)
    {
        if (shadow != null)
        {
            shadow.SetActive(false);
        }
    }

    protected virtual void OnDestroy()
    {
        if (Singleton<GameManager>.instance != null)
        {
            Singleton<GameManager>.instance.GameStateChangedEvent -= OnGameStateChanged;
        }
    }

    // ===================================================================
    // Update

    protected virtual void Update()
    {
        // Outside the started state, or while hurt or stunned, no targeting or ground checks run,
        // and the target and grounded state keep their last values.
        if (Singleton<GameManager>.instance.gameState != GameState.Started) return;
        if (isHurt) return;
        if (isStun) return;

        DetectCurrentTarget();

        // A sleeping rigidbody keeps its last ground state; without a rigidbody the check runs
        // every frame.
        if (_rigidbody == null || !_rigidbody.IsSleeping())
        {
            UpdateGroundedState();
        }
    }

    // ===================================================================
    // Detect

    protected virtual void DetectCurrentTarget()
    {
        // Saved so a newly acquired target can be detected at the end.
        Entity previousTarget = currentTarget;
        // check current target
        if (currentTarget != null)
        {
            // A deactivated or invisible target is dropped before the candidates are compared.
            if (currentTarget.gameObject.activeInHierarchy == false)
            {
                currentTarget = null;
            }
            else if (currentTarget.invisible)
            {
                currentTarget = null;
            }
        }

        // The current target is kept even when out of sight and is replaced only by a visible
        // candidate that is closer. Example: target at 4 units and a visible candidate at 3 gives
        // 16 > 9 in squared distance, so the candidate wins.
        for (int i = 0; i < potentialTargets.Count; i++)
        {
            Entity target = potentialTargets[i];
            if (target == null || !target.gameObject.activeInHierarchy)
            {
                // Removing at i and stepping back stops the loop from skipping the entry that
                // shifts into slot i.
                potentialTargets.RemoveAt(i); i--;
                continue;
            }

            bool isVisibleToCurrentTarget = !target.invisible && IsTargetInLineOfSight(target.transform);
            if (isVisibleToCurrentTarget)
            {
                if (currentTarget == null)
                {
                    currentTarget = target;
                    continue;
                }

                if ((currentTarget.transform.position - transform.position).sqrMagnitude >
                    (target.transform.position - transform.position).sqrMagnitude)
                {
                    currentTarget = target;
                    continue;
                }
            }
        }

        // without a target and without a last known position, clear the target position
        if (currentTarget == null)
        {
            if (lastTargetPosition == null)
            {
                currentTargetPosition = null;
            }
        }

        // With a target, both positions follow it every frame; without one, currentTargetPosition
        // falls back to the last seen position.
        if (currentTarget != null)
        {
            currentTargetPosition = currentTarget.transform.position;
            lastTargetPosition = currentTargetPosition.Value;
        }
        else if (lastTargetPosition != null)
        {
            currentTargetPosition = lastTargetPosition.Value;
        }

        // check if detected new target
        if (currentTarget != null && currentTarget != previousTarget)
        {
            // Fires only when the target changes to a non-null one, so switching between two
            // players triggers it but losing a target does not.
            OnTargetDetected();
        }
    }

    /// <summary>
    /// Stores the target's position as the last known one before clearing it, so
    /// currentTargetPosition still points where the target was.
    /// </summary>
    public void LostCurrentTarget()
    {
        if (currentTarget != null)
        {
            currentTargetPosition = currentTarget.transform.position;
            lastTargetPosition = currentTargetPosition.Value;

            currentTarget = null;
        }
    }

    public bool IsTargetInLineOfSight(Transform target)
    {
        return IsTargetInLineOfSight(target, transform.forward);
    }

    public bool IsTargetInLineOfSight(Transform target, Vector3 forward)
    {
        Vector3 direction = target.position - transform.position;
        // Only the direction is normalized; the forward argument is used as given.
        float dot = Vector3.Dot(forward, direction.normalized);
        if (dot < minVisionAngleDot)
        {
            return false;
        }

        RaycastHit hit;
        // The ray stops at the target's distance, and any hit on obstacleLayers other than the
        // target's own object blocks sight; with no hit at all, for example when the target is not
        // on those layers, it counts as visible.
        if (Physics.Raycast(transform.position, direction, out hit, direction.magnitude, (int)obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.gameObject != target.gameObject)
            {
                return false;
            }
        }

        return true;
    }

    public virtual void LookAt(Vector3 targetPosition, bool freezeRotationY = true)
    {
        LookAt(targetPosition, transform, freezeRotationY);
    }

    /// <summary>
    /// The direction is measured from this object's position, but the rotation goes to rotator.
    /// freezeRotationY removes the height difference so only yaw changes, and a zero direction is
    /// skipped because LookRotation needs a non-zero vector.
    /// </summary>
    public virtual void LookAt(Vector3 targetPosition, Transform rotator, bool freezeRotationY = true)
    {
        Vector3 direction = targetPosition - transform.position;
        if (freezeRotationY) direction.y = 0;
        if (direction == Vector3.zero)
        {
            return;
        }

        // Each frame turns a fraction of the remaining angle: at rotateSpeed 5 and 60 fps, about
        // 8%.
        rotator.rotation = Quaternion.Lerp(rotator.rotation, Quaternion.LookRotation(direction, Vector3.up), rotateSpeed * Time.deltaTime);
    }

    // ===================================================================
    // Update

    protected virtual void UpdateMovement()
    {
        // Steps shorter than 0.01 units (0.0001 squared) are skipped, so a near-zero velocity does
        // not call MovePosition.
        Vector3 newPosition = transform.position + velocity * Time.deltaTime;
        if ((transform.position - newPosition).sqrMagnitude < 0.0001f)
        {
            return;
        }

        _rigidbody.MovePosition(newPosition);
    }

    protected virtual void UpdateGroundedState()
    {
        if (groundCheckOrigin == null)
        {
            isGrounded = false;
            return;
        }

        // Starting the sphere one radius up puts its bottom at groundCheckOrigin, so it does not
        // begin inside the ground, where a spherecast would not report the hit.
        Vector3 origin = groundCheckOrigin.position + (transform.up * groundCheckRadius);
        isGrounded = GroundCheck(origin);
    }

    protected virtual bool GroundCheck(Vector3 origin)
    {
        bool pIsGrounded = false;

        hitGround = false;
        // With defaults, flat ground up to 0.12 below groundCheckOrigin counts as grounded, and
        // ground up to 1.25 below only sets hitGround.
        if (Physics.SphereCast(origin, groundCheckRadius,
               -transform.up, out groundHit,
               (groundCheckDistance - groundCheckRadius), (int)platformLayers, QueryTriggerInteraction.Ignore))
        {
            hitGround = true;
            if (groundHit.distance < groundedDistance)
                pIsGrounded = true;
            else
                pIsGrounded = false;
        }
        else
        {
            pIsGrounded = false;
        }

        return pIsGrounded;
    }

    public void ToggleAlertIcon(bool active)
    {
        if (alertIcon != null)
        {
            alertIcon.ToggleActive(active);
        }
    }

    protected virtual void OnTargetDetected()
    {
        ToggleAlertIcon(true);
        if (_rigidbody != null)
        {
            _rigidbody.WakeUp();
        }
    }

    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Entities with the same entityTag are ignored; the rigidbody is woken on every collision.
        Entity otherEntity = collision.collider.GetComponent<Entity>();
        if (otherEntity != null && otherEntity.entityTag != entityTag)
        {
            OnCollidedWithEntity(otherEntity, collision.contacts[0].point);
        }

        if (_rigidbody != null)
        {
            _rigidbody.WakeUp();
        }
    }

    protected virtual void OnCollidedWithEntity(Entity entity, Vector3 contactPoint)
    {
        // No contact damage is dealt while this enemy is hurt or to an invisible entity.
        if (isHurt) return;
        if (entity.invisible) return;

        entity.ApplyDamage(contactDamage, contactPoint, this);

        // The push is horizontal, away from this enemy, with a fixed size of contactDamageForce;
        // if both stand at the same horizontal spot, the force is zero.
        Vector3 force = entity.transform.position - transform.position;
        force.y = 0;
        force = force.normalized * contactDamageForce;
        entity.AddForce(force);
    }

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
        // Only players are tracked, and the Contains check keeps a player from being listed twice
        // when it enters again.
        if (player != null && !potentialTargets.Contains(player))
        {
            potentialTargets.Add(player);
        }
    }

    protected virtual void OnTriggerExit(Collider otherCollider)
    {
        // Matching by game object mirrors OnTriggerEnter, which only adds a player found on the
        // collider's own object.
        if (currentTarget != null && currentTarget.gameObject == otherCollider.gameObject)
        {
            currentTarget = null;
        }

        if (potentialTargets.Count > 0)
        {
            for (int i = 0; i < potentialTargets.Count; i++)
            {
                if (potentialTargets[i] != null && potentialTargets[i].gameObject == otherCollider.gameObject)
                {
                    potentialTargets.RemoveAt(i); i--;
                }
            }
        }
    }

    /// <summary>
    /// A player attacker becomes the target at once, without the visibility or distance checks, and
    /// is added as a candidate so detection keeps considering it. A hit from the current target
    /// changes nothing.
    /// </summary>
    protected override void OnHurt(Entity attacker)
    {
        base.OnHurt(attacker);
        if (currentTarget != attacker && attacker is PlayerEntity)
        {
            if (!potentialTargets.Contains(attacker))
            {
                potentialTargets.Add(attacker);
            }

            currentTarget = attacker;
            OnTargetDetected();
        }
    }

    protected override void OnKilled()
    {
        base.OnKilled();

        if (cronDropper != null)
        {
            cronDropper.Drop();
        }
    }

    void OnGameStateChanged(GameState gameState)
    {
        // Other states are ignored; on completion or game over the target is released and its last
        // position is kept.
        if (gameState == GameState.Completed || gameState == GameState.GameOver)
        {
            OnGameCompletedOrGameOver();
        }
    }

    protected virtual void OnGameCompletedOrGameOver()
    {
        LostCurrentTarget();
    }

    protected override void OnStatusEffectAdded(StatusEffect effect)
    {
        base.OnStatusEffectAdded(effect);

        // Checks for any stun effect after each addition, not only the one just added.
        if (statusEffectController.HasEffect<StunStatusEffect>())
        {
            LostCurrentTarget();
        }
    }
}
