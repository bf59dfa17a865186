using UnityEngine;
using Prime31.StateKit;


/// <summary>
/// Enemies that are stationary turrets that fire at player
/// Turret itself can be rotated to look at player, can be modified with option, e.g. can't rotate)
/// </summary>
public class EnemyCodeTurret : GenericEnemy
{
    /// <summary>
    /// Compared against the squared distance, so this is a radius in world units.
    /// </summary>
    public float firingDistance = 5; // has to be less than this to fire
    public float firingInterval = 0.3f;
    public float firingCoolDownDuration = 1;
    public float firingDuration = 1.5f;

    // Dot product of look direction and target direction should larger than this value
    public float minFiringDirectionDot = 0.7f;

    public float laserCoolDownDuration = 1;
    public float laserActivationDuration = 3;

    // self spin for look (don't need to face the target)
    // can rotate towards target when its target is lock
    public bool canRotate = true; // option: decide if that is spinning turret
    public float scoutRotateSpeed = 2;
    public float lockOnRotateSpeed = 5;

    public float scoutAngleRange = 70; // maximum

    public float scoutIdleDuration = 1;

    public float startShootDelay = 0.5f;

    // time the target can stay out of line of sight before it is lost
    public float lostTargetDuration = 1;
 
    public Animator animator;
    private readonly int AnimParam_Shooting = Animator.StringToHash("shooting");

    public Transform rotator; // which part of turret has to rotate +

    public ProjectileWeapon[] weapons;
    public LaserWeapon[] lasers;

    public bool freezeRotationY; // ignore Y axis when looking at target

    public SKStateMachine<EnemyCodeTurret> stateMachine { get; private set; }

    public Vector3 startLookDirection { get; private set; } // the look direction of the enemy under transform

    protected override void Start()
    {
        base.Start();

        // Scout sweeps are measured from this facing, captured once at start.
        startLookDirection = transform.forward;

        // [State creation]

        stateMachine = new SKStateMachine<EnemyCodeTurret>(this, new EnemyCodeTurret_Scout());
        stateMachine.addState(new EnemyCodeTurret_LockOnTarget());
    }

    protected override void Update()
    {
        if (isHurt)
            return;

        if (isStun)
            return;

        if (Singleton<GameManager>.instance.gameState != GameState.Started)
            return;

        base.Update();

        // Same early-outs as above: while hurt, stunned or out of play, the state machine does not
        // advance.
        stateMachine.update(GameTime.deltaTime);

    }

    protected override void OnVisible(VisibilityEventRelay sender)
    {
        base.OnVisible(sender);

        if (animator != null)
            animator.enabled = true;

        // Weapons are disabled while off screen and re-enabled when visible again.
        if (weapons != null)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                weapons[i].enabled = true;
            }
        }
    }

    protected override void OnInvisible(VisibilityEventRelay sender)
    {
        base.OnInvisible(sender);

        if (animator != null)
            animator.enabled = false;

        if (weapons != null)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                weapons[i].enabled = false;
            }
        }
    }

    public void StartShoot()
    {
        if (animator != null)
            animator.SetBool(AnimParam_Shooting, true);
    }

    public void EndShoot()
    {
        if (animator != null)
            animator.SetBool(AnimParam_Shooting, false);
    }

    protected override void OnGameCompletedOrGameOver()
    {
        base.OnGameCompletedOrGameOver();

        // state machine change to scout (->stop shooting) 

        stateMachine.changeState<EnemyCodeTurret_Scout>();
    }
}





public class EnemyCodeTurret_LockOnTarget : SKState<EnemyCodeTurret>
{
    /// <summary>
    /// Tracks whether last frame was shooting so animation changes only on transitions.
    /// </summary>
    bool isShooting;

    float elapsedTargetLostTime;
    float elapsedShootDelayTime;

    bool canFire; // cool down duration ended
    float lastStartFiringTime; // interval to fire duration
 
    public override void begin()
    {
        base.begin();

        isShooting = false;

        elapsedTargetLostTime = 0;
        elapsedShootDelayTime = 0;

        canFire = false;
        lastStartFiringTime = 0;

        // The same rotateSpeed field is shared with Scout, which sets its own value on entry.
        _context.rotateSpeed = _context.lockOnRotateSpeed;
    }

    public override void end()
    {
        base.end();

        // Lasers are cut whenever lock-on ends, whatever their remaining activation time.
        LaserWeapon[] lasers = _context.lasers;

        if (lasers != null && lasers.Length > 0)
        {
            for (int i = 0; i < lasers.Length; i++)
                lasers[i].Deactivate();
        }
    }

    public override void update(float deltaTime)
    {
        Entity currentTarget = _context.currentTarget;
        
        // if can't see target for an amount of time
        if (currentTarget != null)
        {
            // The timer resets whenever sight returns, so the target must be hidden continuously
            // for lostTargetDuration before it is dropped.
            if (!_context.IsTargetInLineOfSight(currentTarget.transform, _context.rotator.forward))
            {
                elapsedTargetLostTime += deltaTime;

                if (elapsedTargetLostTime > _context.lostTargetDuration)
                {
                    _context.LostCurrentTarget();
                }
            }
            else
            {
                elapsedTargetLostTime = 0;
            }
        }
        
        // quit lock-on mode
        if (currentTarget == null)
        {
            // (in case that player enter the collider but has invisibility + leave the collider)

            _context.stateMachine.changeState<EnemyCodeTurret_Scout>();
            return;
        }
      
        // check shouting info (record info)
        bool lastIsShooting = isShooting;       
        // Any frame that fails the distance, facing or delay checks clears isShooting and ends the
        // shooting animation.
        isShooting = false;
        
        if (currentTarget != null)
        {
            Vector3 dirToTarget = currentTarget.transform.position - _context.transform.position;

            // With frozen Y the distance check is also horizontal only, so height differences are
            // ignored.
            if (_context.freezeRotationY)
            {
                dirToTarget.y = 0;
            }

            // rotate if the option is on, ignore Y axis if frozen
            if (_context.canRotate)
            {
                Vector3 targetPosition = _context.transform.position + dirToTarget;

                _context.LookAt(targetPosition, _context.rotator, _context.freezeRotationY);
            }

            // shooting if target is within distance + duration (spawn projectliles at interval)
            if (dirToTarget.sqrMagnitude < Mathf.Pow(_context.firingDistance, 2))
            {
                // can fire if looking at target enough (view dot)
                float viewDot = Vector3.Dot(dirToTarget.normalized, _context.rotator.forward);

                if (viewDot > _context.minFiringDirectionDot)
                {
                    // The delay accumulates only while facing in range and is not reset when the
                    // target drifts out, only on re-entering this state.
                    if (elapsedShootDelayTime < _context.startShootDelay)
                    {
                        elapsedShootDelayTime += deltaTime;
                    }
                    else
                    {
                        isShooting = true;

                        // (can't spawn projectile in cool down stage)
                        if (canFire)
                        {
                            // end if firing duration ended
                            if (Time.time > lastStartFiringTime + _context.firingDuration)
                            {
                                canFire = false;
                            }
                            else
                            {
                                // spawn projectiles at interval (time check)
                                ProjectileWeapon[] pWeapons = _context.weapons;

                                if (pWeapons != null && pWeapons.Length > 0)
                                {
                                    for (int i = 0; i < pWeapons.Length; i++)
                                    {
                                        // Each weapon keeps its own last firing time, so weapons
                                        // fire independently at firingInterval.
                                        if (Time.time - pWeapons[i].lastFiringTime > _context.firingInterval)
                                        {
                                            pWeapons[i].Fire(pWeapons[i].firingPoint.forward);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Starting from lastStartFiringTime 0, the first burst can begin once
                            // Time.time passes firingDuration + firingCoolDownDuration, e.g. 2.5 s
                            // into play with defaults.
                            if (Time.time > lastStartFiringTime + _context.firingDuration + _context.firingCoolDownDuration)
                            {
                                canFire = true;
                                lastStartFiringTime = Time.time;
                            }
                        }

                        // shoot laser ...
                        // > laser is ongoing, quit laser after activation duration
                        // > start firing at interval

                        LaserWeapon[] lasers = _context.lasers;

                        if (lasers != null && lasers.Length > 0)
                        {
                            for (int i = 0; i < lasers.Length; i++)
                            {
                                LaserWeapon l = lasers[i];

                                if (!l.isActivated)
                                {
                                    // A laser reactivates only after its activation duration plus
                                    // cooldown, measured from its last activation.
                                    if (Time.time > l.lastActivationTime + _context.laserActivationDuration + _context.laserCoolDownDuration)
                                    {
                                        l.Activate();
                                    }
                                }
                                else
                                {
                                    // With zero cooldown lasers are never deactivated here, so
                                    // they stay on until the state ends.
                                    if (_context.laserCoolDownDuration > 0)
                                    {
                                        // quit laser activation
                                        if (Time.time > l.lastActivationTime + _context.laserActivationDuration)
                                        {
                                            l.Deactivate();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // change shooting animation
            if (isShooting != lastIsShooting)
            {
                if (isShooting)
                {
                    _context.StartShoot();
                }
                else
                {
                    _context.EndShoot();
                }
            }
        }
    }
}


public class EnemyCodeTurret_Scout : SKState<EnemyCodeTurret>
{
    bool idle;
    float elapsedIdleTime;

    /// <summary>
    /// Flips after each idle pause so the sweep alternates between the two boundaries.
    /// </summary>
    int scoutRotationDirectionSign = 1; // looking for one side, then with opposite -1 * previous sign

    public override void begin()
    {
        base.begin();

        _context.EndShoot(); // deactivate shooting

        // stop idling, and select the closest direction

        idle = false;
        elapsedIdleTime = 0;

        _context.rotateSpeed = _context.scoutRotateSpeed;


        float closestAngle = float.PositiveInfinity;

		// i = 0 gives sign -1 and i = 1 gives +1; the sweep starts toward whichever boundary is
		// nearer the current facing.
		for (int i = 0; i < 2; i++)
        {
            int sign = (i * 2 - 1);
            Vector3 dirToScoutBoundary = (Quaternion.AngleAxis(_context.scoutAngleRange * sign, Vector3.up) * _context.startLookDirection);

            float angle = Vector3.Angle(_context.rotator.forward, dirToScoutBoundary);

            if (angle < closestAngle)
            {
                closestAngle = angle;
                scoutRotationDirectionSign = sign;
            }
		}
	}

    public override void update(float deltaTime)
    {
        // lock on when a target is found
        if (_context.currentTarget != null)
        {
            _context.stateMachine.changeState<EnemyCodeTurret_LockOnTarget>();
            return;
        }
          
        // 0 rotation turret (keep the start search direction)
        if (!_context.canRotate)
            return;
 
        // [ROTATION] no rotating if the object can't be seen

        if (!_context.mainRenderer.isVisible)
            return;

        // IDLE

        if (idle)
        {
            elapsedIdleTime += deltaTime;

            // After pausing at a boundary the sign flips, so the turret heads to the opposite
            // edge.
            if (elapsedIdleTime > _context.scoutIdleDuration)
            {
                idle = false;
                elapsedIdleTime = 0;

                scoutRotationDirectionSign *= -1;
            }
        }

        if (idle)
            return;

        // rotation angle [sign]
        Vector3 dirToMidAngle = (Quaternion.AngleAxis(_context.scoutAngleRange * scoutRotationDirectionSign, Vector3.up) * _context.startLookDirection);
		
		// set target to the virtual target, use convenient look(, Vector3 target, Transform trans, ignoreY)
        Vector3 virtualTargetPosition = _context.transform.position + dirToMidAngle;
    
        _context.LookAt(virtualTargetPosition, _context.rotator, _context.freezeRotationY);

        // detect if look at target
        float angle = Vector3.Angle(_context.rotator.forward, dirToMidAngle);

        // Within 1 degree counts as reached; a smaller threshold could miss if rotation eases
        // toward the target.
        if (angle < 1)
        {
            idle = true;
        }
    }



}
