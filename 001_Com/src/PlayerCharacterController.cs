/*
 * Moves a character each frame with a CharacterController. Camera-relative input becomes a planar
 * direction, and UpdateMovement turns it into velocity through acceleration, drag, gravity and
 * clamps; MoveTo then applies that velocity plus a decaying external force. Ground probes set
 * isGrounded, slope and fall data. The grounded state is compared with last frame's value, which
 * LateUpdate saves, to fire landing handling or a running leap off a ledge. Dash and hover are
 * timed modes that bend the same velocity and gravity settings and are cleared on landing. Flags
 * such as canMove, canRotate, canJump, applyGravity and updateMover are also set from outside to
 * switch parts of movement off.
 */
using UnityEngine;

public class PlayerCharacterController : MonoBehaviour
{
    // reference components
    public PlayerActionController playerActionController;
    public PlayerAnimatorController playerAnimatorController;
    public CharacterController mover;
    public Rigidbody attachedRigidbody;
    public CapsuleCollider physicsCollider;
    public Transform groundCheckOrigin;
    
    // input related
    public bool lockMovementDirection;
    public Vector3 allowedMovementDirection;

    // state
    public Vector3 velocity;
    /// <summary>
    /// Per-frame step taken from the TimeScaleController and clamped by GameTime; movement, facing,
    /// dash and hover timing all use it, while dash spacing uses real time instead.
    /// </summary>
    public float deltaTime { get; private set; }

    // movement related
    public bool isDashing { get; set; }
    public bool isHovering { get; set; }
    public bool isPushingOrPullingObject { get; set; }
    public bool isAttacking { get; set; }


    private Vector2 inputDirection;
    /// <summary>
    /// Camera-relative direction, unit length or zero; cleared when control is off, and read by
    /// movement, facing, dash and hop checks.
    /// </summary>
    private Vector3 planarMovementDirection;
    /// <summary>
    /// Grounded value from the end of last frame, set in LateUpdate; comparing it with isGrounded
    /// detects landing and leaving ground.
    /// </summary>
    private bool isGroundedPreviously;

    /// <summary>
    /// Ground probe results from GroundCheck; groundHitDistance is measured from groundCheckOrigin
    /// and slopeAngle is in degrees from world up.
    /// </summary>
    private bool hitGround;
    private Vector3 groundHitPoint;
    private float groundHitDistance;
    private float slopeAngle;

    private float runElapsedTime;
    private bool isRunning;
    private bool isFalling;
    
    /// <summary>
    /// Real time of the last dash start, compared with minDashInterval so slow motion doesn't
    /// stretch the spacing.
    /// </summary>
    private float dashStartTime;
    private float elapsedDashTime;
    /// <summary>
    /// Set when a dash begins airborne; it blocks another dash until landing and suspends gravity
    /// for that dash.
    /// </summary>
    private bool dashStartInAir;
    /// <summary>
    /// Set by a leap taken while dashing; it blocks dashing until landing or OnDisable.
    /// </summary>
    private bool dashLocked;

    private float elapsedHoverTime;
    /// <summary>
    /// Allows one hover per airborne stretch; cleared on landing or OnDisable.
    /// </summary>
    private bool hoverLocked;

    /// <summary>
    /// Velocity-like push from AddForce, added to each frame's movement and decayed by its own
    /// drag; it is kept apart from velocity so the planar speed clamp doesn't cap it.
    /// </summary>
    private Vector3 externalForce;

    private TimeScaleController _timeScaleController;

    public event System.Action LandedEvent;

    public GrabbableObject carriedObject { get; set; }

    public Vector3 desiredMovement { get; set; }
    public Vector3 deltaMovement { get; set; }


    [Header("Common")]

    public float mass = 1.0f;
    public float radius = 0.25f;
    public float planarAccel = 55;
    public float planarAccelMultiplierInAir = 0.7f;
    public float planarAccelMultiplierWhilePushingObject = 0.4f;
    public float planarAccelMultiplierWhileAttacking = 0.01f;
    public float maxPlanarSpeed = 20;
    public float reactivityPercent = 1.0f; // How quickly does character react to input direction
    public float minPlanarSpeedForRunning = 3;
    public float planarDrag = 10;
    public float maxVerticalSpeed = 30;
    public float gravityScale = 2;
    public float faceRotationSpeed = 20;
    public float faceRotationSpeedMultiplierWhileAttacking = 0.2f;

    [Header("Ground checking")]

    public LayerMask platformLayers = ~0; // objects player can stand on
    public float groundCheckRadius = 0.25f;
    public float groundCheckDistance = 1.5f;
    public float groundedDistance = 0.12f;


    [Header("Hopping for low height walls")]

    public LayerMask hoppableObjectLayers = ~0; // walls player can hop on
    public float platformHopHeight = 1.2f;
    public float minPlatformHeightForHopping = 0.2f;
    public float maxPlatformHeightForHopping = 1;
    public float hopSpaceCheckRadius = 0.2f;
    public float hopSpaceCheckDistance = 0.5f;
    /// <summary>
    /// The wall normal must point back against facing at least this much; -0.7 accepts walls up to
    /// about 45 degrees off head-on.
    /// </summary>
    public float maxHopDirectionDot = -0.7f;


    [Header("Leaping off small height walls")]

    public float platformLeapHeight = 1.2f;
    public float platformLeapForce = 7;
    
    public float dashLeapHeightMultiplier = 1.0f;
    public float dashLeapForceMultiplier = 1.0f;

    public float minRunElapsedTimeToLeap = 0.1f;
    public float minPlanarSpeedToLeap = 2;
    public float minPlatformHeightToLeap = 1.0f;
    public float platformHeightCheckDistance = 10;


    [Header("Dash")]

    public float dashForce = 20;
    public float dashAccel = 50;
    public float dashDuration = 0.3f;
    public float minDashInterval = 0.3f;


    [Header("Hover")]

    public float hoverJumpHeight = 1.0f;
    public float hoverDuration = 2.0f;

    [Header("Misc")]

    public float minDotToAllowedMovementDirection = 0.7f;

    public float maxExternalForce = 100;    
    public float externalForceDrag = 7;
    public float externalForceDragOnGrounded = 10;

    public float minFallingHeight = 0.5f;


    [Header("Player state")]

    public bool canControl = true;
    public bool canJump = true;
    public bool canRotate = true;
    public bool canMove = true;
    public bool updateMover = true;
    public bool applyGravity = true;
    public bool checkGrounded = true; // use this to optimize while platform system is not available


    public Vector3 gravity
    {
        // Scaled world gravity; with Physics.gravity at -9.81 and gravityScale 2 this is -19.62 on
        // y, which also sets jump speeds.
        get { return Physics.gravity * gravityScale; }
    }


    private bool _isGrounded;
    
    public bool isGrounded
    {
        get { return _isGrounded; }
        set { _isGrounded = value; }
    }

    public bool hasMovementInput
    {
        // The direction is normalized or zero, so this is effectively a test for any input,
        // meaning a length above 0.1.
        get { return planarMovementDirection.sqrMagnitude > 0.01f; }
    }
    

    void Start()

    {
        GroundCheck();
        // Copies the first probe so the next Update's GroundCheck compares against the real
        // starting state.
        isGroundedPreviously = isGrounded;

        // Requires a TimeScaleController on the same GameObject; its deltaTime drives all
        // movement, and its mode changes are mirrored on the animator.
        _timeScaleController = GetComponent<TimeScaleController>();
        _timeScaleController.UpdateModeChangedEvent += OnUpdateModeChanged;
    }


    void OnDisable()
    {
        // Clears the air locks so a re-enabled character can dash and hover again even if it never
        // landed.
        dashStartInAir = false;
        dashLocked = false;
        hoverLocked = false;
    }


    void Update()
    {
        // While paused nothing moves or ticks, and deltaTime keeps last frame's value.
        if (Singleton<GameManager>.instance.isPaused)
            return;

        bool isInMission = Singleton<GameManager>.instance.gameState == GameState.Started;

        deltaTime = GameTime.ClampDeltaTime(_timeScaleController.deltaTime);

        if (canControl && isInMission)
        {
            ProcessMovementInput();
        }
        else
        {
            // Without control the direction is cleared, but UpdateMovement still runs, so drag,
            // gravity and external forces keep acting.
            inputDirection = Vector2.zero;
            planarMovementDirection = Vector3.zero;
        }

        // Order matters. Movement runs first, so the hop test sees the moved position with last
        // frame's ground result. The ground probe then refreshes isGrounded for state, facing,
        // actions, dash and hover.
        UpdateMovement();
        ProcessPlatformHop();

        if (checkGrounded)
            GroundCheck();

        UpdatePlayerState();
        UpdateFaceDirection();

        if (canControl && isInMission)
        {
            playerActionController.UpdateAction();            
        }

        if (isDashing)
            UpdateDash();

        if (isHovering)
            UpdateHover();

        UpdateAnimator();
    }


    void LateUpdate()
    {
        // Saved after every Update so the next frame's GroundCheck can detect a change in grounded
        // state.
        isGroundedPreviously = isGrounded;
    }


    void ProcessMovementInput()
    {
        // get input direction
        inputDirection = Singleton<GameInput>.instance.GetMovementInputAxisRaw();
        planarMovementDirection = GetPlanarMovementDirection(inputDirection);

        // The direction is kept even when canMove is false, so facing can still follow input; only
        // the axis lock is skipped.
        if (canMove == false)
            return;

        // lock movement inputs to be either forward or backward
        if (lockMovementDirection)
        {
            // Snaps input to the allowed axis. With the 0.7 threshold, a 45 degree diagonal (dot
            // about 0.707) snaps to the nearer direction, while input close to perpendicular
            // becomes zero.
            float dotPlus = Vector3.Dot(planarMovementDirection, allowedMovementDirection);
            float dotMinus = Vector3.Dot(planarMovementDirection, -allowedMovementDirection);

            if (dotPlus > minDotToAllowedMovementDirection)
            {
                planarMovementDirection = allowedMovementDirection;
            }
            else if (dotMinus > minDotToAllowedMovementDirection)
            {
                planarMovementDirection = -allowedMovementDirection;
            }
            else
            {
                planarMovementDirection = Vector3.zero;
            }
        }
    }


    void UpdateMovement()
    {
        // compute preliminary velocity
        Vector3 planarVelocity = new Vector3(velocity.x, 0, velocity.z);
        Vector3 verticalVelocity = new Vector3(0, velocity.y, 0);

        // Drag is taken from the velocity before this frame's acceleration; at planarDrag 10 and a
        // 0.016 s step it removes 16 percent.
        Vector3 drag = planarVelocity * planarDrag * deltaTime;

        // With a large step (above 0.1 s at drag 10), drag would overshoot and reverse the motion,
        // so it is capped at the full velocity.
        if (drag.sqrMagnitude > planarVelocity.sqrMagnitude)
        {
            // stop movement when precise amont of drag is not possible
            drag = planarVelocity;
        }

        // planar velocity
        if (canMove)
        {
            // With no multipliers, sustained speed settles where acceleration equals drag: 55
            // against drag 10 gives 5.5 units per second on ground, and 3.85 in air.
            float effectiveAccel = isGrounded ? planarAccel : planarAccel * planarAccelMultiplierInAir;
            // A speed boost scales the push, and so the top speed that drag allows.
            effectiveAccel *= playerActionController.playerEntity.speedMultiplier;

            if (isPushingOrPullingObject)
            {
                // lower accel while pushing
                effectiveAccel *= planarAccelMultiplierWhilePushingObject;
            }
            else if (isAttacking)
            {
                // greatly lower accel while attacking
                effectiveAccel *= planarAccelMultiplierWhileAttacking;
            }

            // Apply reactivity adjustments (when direction has changed, we add more acceleration so the character reacts more quickly)
            if (lockMovementDirection == false)
            {
                // At zero velocity the normalized vector is zero, so dot is 0 and half the boost
                // applies. Reversing (dot -1) doubles acceleration at reactivityPercent 1, so 55
                // becomes 110.
                float dot = Vector3.Dot(planarMovementDirection, planarVelocity.normalized);
                float dotModifier = (-(dot * 0.5f)) + 0.5f; // a modifier between 0 and 1 based on dot result. Case -1 = 1. Case 1 = 0.
                effectiveAccel += effectiveAccel * dotModifier * reactivityPercent;
            }

            Vector3 accel = planarMovementDirection * effectiveAccel * deltaTime;
            planarVelocity += accel;
        }

        // after acceleration, remove the drag
        planarVelocity -= drag;

        // clamp planar velocity
        if (planarVelocity.sqrMagnitude > maxPlanarSpeed * maxPlanarSpeed)
        {
            // The cap mostly limits dash and leap bursts, since plain running settles well below
            // it.
            planarVelocity = planarVelocity.normalized * maxPlanarSpeed;
        }

        // vertical velocity
        if (applyGravity)
        {
            // don't go below gravity during dash?
            if (isDashing == false || dashStartInAir == false)
            {
                // Gravity is skipped only during a dash that began in the air, which keeps that
                // dash level.
                verticalVelocity += gravity * deltaTime;
            }
        }

        // clamp vertical velocity
        if (verticalVelocity.sqrMagnitude > maxVerticalSpeed * maxVerticalSpeed)
        {
            // Clamps the vertical part alone, limiting both rise and fall speed to
            // maxVerticalSpeed.
            verticalVelocity = verticalVelocity.normalized * maxVerticalSpeed;
        }

        // combine
        velocity = planarVelocity + verticalVelocity;


        // adjust velocity when walking/running on a slope
        if (isGrounded || isGroundedPreviously)
        {
            // Adds the downward velocity needed to close the remaining gap to the ground plus 0.1
            // in this one step, so walking down a slope follows it. For example, a 0.05 gap at a
            // 0.02 s step adds 7.5 downward.
            if (velocity.y < 0 && slopeAngle > 0.1f)
            {
                Vector3 downDirection = - transform.up;
                Vector3 extendedVelocity = downDirection * (groundHitDistance + 0.1f);
                velocity += extendedVelocity / deltaTime;
            }
        }
        
        // convert velocity to position
        desiredMovement = (velocity + externalForce) * deltaTime;

        // With updateMover off (physics mode), the movement is still computed but the Rigidbody
        // moves the body.
        if (updateMover)
            MoveTo(transform.position + desiredMovement);
        
        // lower downward velocity to stay on ground
        if (isGrounded)
        {
            // Zeroed after the move so gravity and slope snapping don't build up while standing;
            // downward external force is cleared the same way.
            if (velocity.y < 0)
                velocity.y = 0;

            if (externalForce.y < 0)
                externalForce.y = 0;
        }
     
        // apply external force drag last
        float externalForceDrag2 = isGrounded ? externalForceDragOnGrounded : externalForceDrag;

        // Same overshoot cap as planar drag: a step large enough to reverse the force zeroes it
        // instead.
        Vector3 drag2 = externalForce * externalForceDrag2 * deltaTime;

        if (drag2.sqrMagnitude > externalForce.sqrMagnitude)
        {
            externalForce = Vector3.zero;
        }

        else
        {
            externalForce -= drag2;
        }
    }


    /// <summary>
    /// Moves the CharacterController by the offset to position. When carrying, it then probes
    /// forward by collisionCheckOffset and shifts the player by whatever part of that probe was
    /// blocked. For example, an offset of 0.5 with a wall 0.3 ahead ends 0.2 back from where the
    /// first move left it. deltaMovement is the net change from all of this.
    /// </summary>
    public void MoveTo(Vector3 position)
    {
        Vector3 originalPosition = transform.position;
        Vector3 movement = position - transform.position;

        mover.Move(movement);

        // move carried object along natural way first
        if (carriedObject != null)
        {
            // move forward
            Vector3 currPosition = transform.position;
            Vector3 extendedMovement = transform.forward * carriedObject.collisionCheckOffset;
            mover.Move(extendedMovement);

            // move player back
            Vector3 backwardMovement = transform.position - (currPosition + extendedMovement);
            transform.position = currPosition + backwardMovement;
        }

        deltaMovement = transform.position - originalPosition;
    }


    void UpdateFaceDirection()
    {
        if (canRotate == false)
            return;

        // Without input the last facing is kept.
        if (planarMovementDirection.sqrMagnitude < 0.01f)
            return;

        Vector3 direction = planarMovementDirection;

        float effectiveFaceRotationSpeed = faceRotationSpeed;

        if (isAttacking)
        {
            effectiveFaceRotationSpeed *= faceRotationSpeedMultiplierWhileAttacking;
        }

        // The Lerp factor is speed times step, clamped to 1 by Lerp. At 20 and 0.016 s it closes
        // 32 percent of the turn per frame, and 6.4 percent while attacking.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction, transform.up), effectiveFaceRotationSpeed * deltaTime);
    }


    /// <summary>
    /// Recomputes falling and running from this frame's velocity and ground probe. runElapsedTime
    /// grows while running and resets to zero otherwise, which gates the ledge leap.
    /// </summary>
    private void UpdatePlayerState()
    {
        isRunning = false;
        isFalling = false;

        // update falling flag
        if (isGrounded == false && velocity.y < 0)
        {
            // Falling needs downward motion with either no ground within probe range or ground
            // more than minFallingHeight below, so short drops off steps don't count.
            if (hitGround == false || groundHitDistance > minFallingHeight)
                isFalling = true;
        }

        // update running flag
        if (isFalling == false)
        {
            Vector3 planarVelocity = new Vector3(velocity.x, 0, velocity.z);
            isRunning = planarVelocity.sqrMagnitude > minPlanarSpeedForRunning * minPlanarSpeedForRunning;
        }

        if (isRunning)
        {
            runElapsedTime += deltaTime;
        }
        else
        {
            runElapsedTime = 0;
        }
    }


    private void UpdateAnimator()
    {
        playerAnimatorController.UpdateRun(isRunning);
        playerAnimatorController.UpdateFalling(isFalling);
        playerAnimatorController.UpdateGrounded(isGrounded);
    }


    /// <summary>
    /// The vertical part, divided by mass, goes straight into velocity.y, so gravity and the
    /// grounded reset act on it. The horizontal part joins externalForce, whose magnitude is
    /// capped, so 150 sideways on mass 1 becomes 100.
    /// </summary>
    public void AddForce(Vector3 force)
    {
        // ignore mass for y
        velocity.y += force.y / mass;
        force.y = 0;

        externalForce += force / mass;
        if (externalForce.sqrMagnitude > maxExternalForce * maxExternalForce)
            externalForce = externalForce.normalized * maxExternalForce;
    }


    /// <summary>
    /// Overrides vertical velocity rather than adding to it, so a jump while falling still reaches
    /// the full height.
    /// </summary>
    public void Jump(float jumpHeight)
    {
        float jumpSpeed = CalculateJumpSpeed(jumpHeight);        
        velocity.y = jumpSpeed;
        isFalling = false;

        OnJumped();
    }


    public void Stop()
    {
        velocity = Vector3.zero;
        externalForce = Vector3.zero;

        EndDash();
    }


    public void CancelMovementInput()
    {
        inputDirection = Vector3.zero;
        planarMovementDirection = Vector3.zero;
    }


    /// <summary>
    /// Follows from v squared = 2gh. With gravity.y at -19.62, a height of 1.2 gives sqrt(47.09),
    /// about 6.86 units per second.
    /// </summary>
    float CalculateJumpSpeed(float jumpHeight)
    {
        return Mathf.Sqrt(2 * jumpHeight * Mathf.Abs(gravity.y));
    }


    /// <summary>
    /// Flattens the camera forward onto the ground plane and takes (z, 0, -x) as its right-hand
    /// perpendicular. The result is unit length or zero, and it is also zero when the camera looks
    /// straight down.
    /// </summary>
    private Vector3 GetPlanarMovementDirection(Vector2 inputDirection)
    {
        Vector3 camForward = Camera.main.transform.TransformDirection(Vector3.forward);
        camForward.y = 0;
        camForward = camForward.normalized;

        Vector3 camRight = new Vector3(camForward.z, 0, -camForward.x);
        Vector3 direction = inputDirection.x * camRight + inputDirection.y * camForward;
        direction.Normalize();

        return direction;
    }


    /// <summary>
    /// While rising, the character counts as airborne without probing, so a jump isn't re-grounded
    /// in its first frames. Otherwise a ray looks down groundCheckDistance from groundCheckOrigin,
    /// with a sphere sweep used only if the ray misses. A hit closer than groundedDistance counts
    /// as grounded.
    /// </summary>
    void GroundCheck()
    {
        if (velocity.y > 0)
        {
            isGrounded = false;
            hitGround = false;
        }
        else
        {
            RaycastHit hit;        
            // Raised by the radius, with the distance shortened to match, so the sphere's bottom
            // starts at the ray origin and reaches the same depth.
            Vector3 origin_spherecast = groundCheckOrigin.position + transform.up * groundCheckRadius;

            if(Physics.Raycast(groundCheckOrigin.position, -transform.up, out hit, 
                groundCheckDistance, platformLayers, QueryTriggerInteraction.Ignore)
                || Physics.SphereCast(origin_spherecast, groundCheckRadius, -transform.up, out hit, 
                groundCheckDistance - groundCheckRadius, platformLayers, QueryTriggerInteraction.Ignore))
            {
                hitGround = true;
                groundHitPoint = hit.point;
                groundHitDistance = hit.distance;

                if (groundHitDistance < groundedDistance)
                {
                    isGrounded = true;
                }
                else
                {
                    isGrounded = false;
                }

                // slope check
                slopeAngle = Vector3.Angle(hit.normal, Vector3.up);

                // A sphere touching a step edge can report a tilted normal even though both faces
                // are flat. The probes below test for that and set slopeAngle to 0, so slope
                // snapping is skipped on steps.
                if (slopeAngle > 0)
                {
                    // check if currently on a small height step
                    // by no sphere cast here
                    if (Physics.Raycast(groundHitPoint + Vector3.up * 0.1f, Vector3.down, out hit, 
                        0.11f, platformLayers, QueryTriggerInteraction.Ignore))
                    {
                        Vector3 normal1 = hit.normal;

                        // The surface just under the hit is flat; next, a short horizontal ray
                        // back toward the hit point looks for a face beside it.
                        if (Mathf.Approximately(Vector3.Dot(normal1, Vector3.up), 1))
                        {
                            // possible step detected					
                            Vector3 planarDirection = transform.position - groundHitPoint;
                            planarDirection.y = 0;
                            planarDirection.Normalize();

                            if (Physics.Raycast(groundHitPoint + planarDirection * 0.1f, -planarDirection, out hit, 
                                0.11f, platformLayers, QueryTriggerInteraction.Ignore))
                            {
                                // step detected
                                float dot = Vector3.Dot(normal1, hit.normal);

                                // A side face perpendicular to, or facing away from, the flat top
                                // marks an edge.
                                if (Mathf.Approximately(dot, 0) || dot < 0)
                                {
                                    slopeAngle = 0;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                isGrounded = false;
                hitGround = false;
                // On a miss, slopeAngle keeps its last value while groundHitDistance is reset.
                groundHitDistance = 0;
            }
        }

        // process ground state change
        if (isGrounded && isGroundedPreviously == false)
        {
            OnLanded();
        }
        else if (isGrounded == false && isGroundedPreviously == true)
        {
            OnLeavingGround();
        }
    }
     

    /// <summary>
    /// Runs only at the moment of leaving ground. It needs input, no upward motion, and running for
    /// at least minRunElapsedTimeToLeap. The drop below must exceed minPlatformHeightToLeap, or
    /// nothing may be found within platformHeightCheckDistance. It then jumps and pushes forward.
    /// </summary>
    void ProcessPlatformLeap()
    {
        if (canJump == false)
            return;

        if (hasMovementInput == false)
            return;

        if (velocity.y > 0)
            return;

        // require running
        if (isRunning == false || runElapsedTime < minRunElapsedTimeToLeap)
        {
            return;
        }

        // check if there's (a tall) platform under it
        bool platformFound = true;

        RaycastHit hit;
        Vector3 origin = groundCheckOrigin.position;
        if (Physics.Raycast(origin, -transform.up, out hit, platformHeightCheckDistance, platformLayers, QueryTriggerInteraction.Ignore))
        {
            platformFound = hit.distance > minPlatformHeightToLeap;
        }
        
        if (platformFound == false)
            return;

        float effectiveLeapHeight = platformLeapHeight;
        float effectiveLeapForce = platformLeapForce;

        if (isDashing)
        {
            effectiveLeapHeight *= dashLeapHeightMultiplier;
            effectiveLeapForce *= dashLeapForceMultiplier;

            // A leap out of a dash bars further dashes until landing.
            dashLocked = true;
        }

        Jump(effectiveLeapHeight);
        // The forward push goes into velocity, so the planar clamp and drag shape it from the next
        // frame on.
        velocity += transform.forward * effectiveLeapForce;
    }


    /// <summary>
    /// Hops onto a low wall directly ahead while grounded with input. A forward ray within radius +
    /// 0.1 must hit a vertical face roughly head-on. A downward ray from
    /// maxPlatformHeightForHopping above that hit must then find the top of the same collider, at
    /// least minPlatformHeightForHopping above groundCheckOrigin.
    /// </summary>
    void ProcessPlatformHop()
    {
        if (canJump == false)
            return;

        if (isGrounded == false)
            return;

        if (hasMovementInput == false)
            return;
        
        // check full height first                
        RaycastHit hit;

        if (Physics.Raycast(groundCheckOrigin.position, transform.forward, out hit, 
            radius + 0.1f, hoppableObjectLayers, QueryTriggerInteraction.Ignore) == false)
        {
            return;
        }

        Collider prevCollider = hit.collider;
        Vector3 normal = hit.normal;

        //1) flat wall only
        if (Mathf.Abs(Vector3.Dot(normal, Vector3.up)) > 0.01f)
        {
            return;
        }

        // 2) check direction
        if (Vector3.Dot(normal, transform.forward) > maxHopDirectionDot)
        {
            return;
        }


        // check 
        Vector3 highPoint = hit.point + Vector3.up * maxPlatformHeightForHopping;        
        if (Physics.Raycast(highPoint, Vector3.down, out hit, 
            maxPlatformHeightForHopping, hoppableObjectLayers, QueryTriggerInteraction.Ignore) == false)
        {
            return;
        }

        // The top found must belong to the wall hit first, not to another surface.
        if (hit.collider != prevCollider)
        {
            return;
        }

        // allow jumping if platform height is higher than certain height
        if (hit.point.y - groundCheckOrigin.position.y < minPlatformHeightForHopping)
        {
            return;
        }

        Jump(platformHopHeight);
    }


    void OnLeavingGround()
    {
        ProcessPlatformLeap();
    }


    void OnJumped()
    {
        playerAnimatorController.Jump();
    }


    /// <summary>
    /// Landing clears every air lock, so dash and hover become available again.
    /// </summary>
    void OnLanded()
    {
        dashStartInAir = false;
        dashLocked = false;
        hoverLocked = false;

        playerAnimatorController.Landed(hasMovementInput);

        if (LandedEvent != null)
            LandedEvent();
    }


    /// <summary>
    /// Refused while already dashing, after a dash-leap, within minDashInterval real seconds of the
    /// last start, or once an air dash has been used this airborne stretch. Vertical velocity is
    /// zeroed and dashForce is added along input or facing; the planar clamp then caps the total at
    /// maxPlanarSpeed.
    /// </summary>
    public void StartDash()
    {
        if (isDashing)
            return;
        
        if (dashLocked)
            return;

        if (Time.realtimeSinceStartup - dashStartTime < minDashInterval)
            return;

        if (dashStartInAir && isGrounded == false)
            return;

        isDashing = true;
        elapsedDashTime = 0;
        dashStartTime = Time.realtimeSinceStartup;

        // prevents dashing, dashing again in air 
        dashStartInAir = isGrounded == false;

        velocity.y = 0;

        Vector3 movementDirection = hasMovementInput ? planarMovementDirection : transform.forward;
        velocity += movementDirection * dashForce;
        
        playerAnimatorController.StartDash();
    }


    /// <summary>
    /// For dashDuration of scaled time, keeps adding dashAccel along input or facing (50 over 0.3 s
    /// adds 15 more), then ends through EndDash.
    /// </summary>
    void UpdateDash()
    {
        if (isDashing == false)
            return;

        elapsedDashTime += deltaTime;

        if (elapsedDashTime < dashDuration)
        {
            Vector3 movementDirection = hasMovementInput ? planarMovementDirection : transform.forward;
            velocity += movementDirection * dashAccel * deltaTime;
        }

        else
        {
            EndDash();
        }
    }


    /// <summary>
    /// Does nothing when not dashing, so Stop can call it every time.
    /// </summary>
    public void EndDash()
    {
        if (isDashing == false)
            return;

        isDashing = false;

        playerAnimatorController.EndDash();
    }


    /// <summary>
    /// Allows one hover per airborne stretch. From the ground it first jumps hoverJumpHeight, and
    /// UpdateHover holds the height once the rise stops; in the air, vertical motion is held at
    /// once. Gravity and jumping stay off until EndHover.
    /// </summary>
    public void StartHover()
    {
        if (isHovering)
            return;

        if (hoverLocked)
            return;

        isHovering = true;
        elapsedHoverTime = 0;

        // prevents hovering again in air
        hoverLocked = true;

        if (isGrounded)
        {
            Jump(hoverJumpHeight);
        }
        else
        {
            velocity.y = 0;
            applyGravity = false;
            canJump = false;
        }

        playerAnimatorController.StartHover();
    }


    private void UpdateHover()
    {
        if (isHovering == false)
            return;

        elapsedHoverTime += deltaTime;

        if (elapsedHoverTime < hoverDuration)
        {
            // Waits for the jump's peak before holding height, then re-applies the hold on every
            // later frame of the hover.
            if (velocity.y <= 0)
            {
                velocity.y = 0;
                applyGravity = false;
                canJump = false;
            }
        }
        else
        {
            EndHover();
        }
    }


    /// <summary>
    /// Turns gravity and jumping back on unconditionally; neither flag is restored to the value it
    /// had before the hover.
    /// </summary>
    public void EndHover()
    {
        if (isHovering == false)
            return;

        isHovering = false;

        applyGravity = true;
        canJump = true;

        playerAnimatorController.EndHover();
    }


    public void StartPushOrPulling()
    {
        isPushingOrPullingObject = true;

        playerAnimatorController.StartPush();
    }


    /// <summary>
    /// Ends both animations, since one flag tracks pushing and pulling alike.
    /// </summary>
    public void EndPushOrPulling()
    {
        isPushingOrPullingObject = false;

        playerAnimatorController.EndPush();
        playerAnimatorController.EndPull();
    }


    /// <summary>
    /// Passing true hands the body to the Rigidbody: the CharacterController goes off, the
    /// Rigidbody becomes non-kinematic, the physics collider turns on and MoveTo is no longer
    /// called. Passing false reverses all four.
    /// </summary>
    public void TogglePhysics(bool enablePhyscis)
    {
        updateMover = !enablePhyscis;

        mover.enabled = !enablePhyscis;
        attachedRigidbody.isKinematic = !enablePhyscis;
        
        physicsCollider.enabled = enablePhyscis;
    }


    /// <summary>
    /// Matches the animator's update mode to the TimeScaleController's mode.
    /// </summary>
    void OnUpdateModeChanged(TimeScaleController.UpdateMode updateMode)
    {
        if (updateMode == TimeScaleController.UpdateMode.UnscaledTime)
        {
            playerAnimatorController.animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
        else
        {
            playerAnimatorController.animator.updateMode = AnimatorUpdateMode.Normal;
        }
    }
}
