/*
 * Runs a drone enemy without a state machine. Each frame, unless it is hurt, stunned or the game
 * is not started, it runs the base update, then UpdateAction, UpdateMovement and UpdateAnimator in
 * that order. UpdateAction turns toward the current target position and accelerates, or stops to
 * shoot when the target is in range and sight, and applies drag whenever the drone is not moving.
 * Becoming invisible disables the animator and weapon, and becoming visible re-enables them.
 * Subclasses extend UpdateAction and GetFiringDirection.
 */
using UnityEngine;

public class EnemyCodeDrone : GenericEnemy
{
    public Animator animator;
    public ProjectileWeapon weapon;
    public bool canFly;
    public float accel = 10;
    public float maxSpeed = 10;
    public float drag = 10;
    public float attackRange = 100f;
    /// <summary>
    /// The dot of the horizontal target direction with forward must exceed this value; 0.7 allows
    /// about 45.6 degrees off heading.
    /// </summary>
    public float minAttackDirectionDot = 0.7f;
    public float firingInterval = 0.5f;
    public float startShootDelay = 0.5f;

    protected bool shouldMove;
    /// <summary>
    /// Set on the first frame the drone faces an in-range target. It is cleared only when the
    /// target leaves range or sight, so turning away briefly does not restart the delay.
    /// </summary>
    protected bool startShooting;
    protected float startShootTime;

    private readonly int AnimState_Hurt = Animator.StringToHash("Hurt");
    private readonly int AnimState_Shoot = Animator.StringToHash("Shoot");
    private readonly int AnimParam_Walking = Animator.StringToHash("walking");

    protected override void Update()
    {
        if (isHurt)
        {
            return;
        }

        if (isStun)
        {
            return;
        }

        if (Singleton<GameManager>.instance.gameState != GameState.Started)
        {
            return;
        }

        base.Update();

        UpdateAction();
        UpdateMovement();
        UpdateAnimator();
    }

    protected override void OnVisible(VisibilityEventRelay sender)
    {
        base.OnVisible(sender);

        animator.enabled = true;

        if (weapon != null)
        {
            weapon.enabled = true;
        }
    }

    protected override void OnInvisible(VisibilityEventRelay sender)
    {
        base.OnInvisible(sender);

        animator.enabled = false;

        if (weapon != null)
        {
            weapon.enabled = false;
        }
    }

    protected virtual void UpdateAction()
    {
        shouldMove = false;

        if (canFly ||
            isGrounded)
        {
            if (currentTargetPosition != null)
            {
                shouldMove = true;

                LookAt(currentTargetPosition.Value, true);

                if (weapon != null &&
                    currentTarget != null)
                {
                    Vector3 direceion = currentTarget.transform.position - transform.position;
                    direceion.y = 0f;

                    // Range compares squared horizontal distance, so attackRange 100 means under
                    // 10000.
                    if (direceion.sqrMagnitude < attackRange * attackRange && IsTargetInLineOfSight(currentTarget.transform))
                    {
                        shouldMove = false;

                        float dot = Vector3.Dot(direceion.normalized, transform.forward);

                        if (dot > minAttackDirectionDot)
                        {
                            if (!startShooting)
                            {
                                startShooting = true;
                                startShootTime = Time.time;
                            }

                            // Both waits must pass: startShootDelay since facing began, and
                            // firingInterval since the weapon's own last shot.
                            if (Time.time - startShootTime > startShootDelay &&
                                Time.time - weapon.lastFiringTime > firingInterval)
                            {
                                Shoot();
                            }
                        }
                    }
                    else
                    {
                        startShooting = false;
                    }
                }
            }
        }

        if (!shouldMove)
        {
            // Drag removes velocity*drag*dt. If that is larger than the velocity itself,
            // subtracting would reverse direction, so velocity is zeroed instead. Example: drag 10
            // and dt 0.02 remove 20% per frame, while dt 0.15 would remove 150% and zero it.
            Vector3 dragVector = velocity * drag * GameTime.deltaTime;

            if (dragVector.sqrMagnitude > velocity.sqrMagnitude)
            {
                velocity = Vector3.zero;
            }
            else
            {
                velocity -= dragVector;
            }
        }
        else
        {
            velocity += transform.forward * accel * GameTime.deltaTime;

            // Magnitude is clamped to maxSpeed while direction is kept.
            if (velocity.sqrMagnitude > maxSpeed * maxSpeed)
            {
                velocity = velocity.normalized * maxSpeed;
            }
        }
    }

    protected virtual void UpdateAnimator()
    {
        bool walking = false;

        if (canFly ||
            isGrounded)
        {
            // The 0.1 squared threshold means a speed above about 0.32 units per second counts as
            // walking.
            if (velocity.sqrMagnitude > 0.1f)
            {
                walking = true;
            }
        }

        animator.SetBool(AnimParam_Walking, walking);
    }

    virtual protected Vector3 GetFiringDirection()
    {
        return transform.forward;
    }

    virtual protected void Shoot()
    {
        weapon.Fire(GetFiringDirection());

        animator.Play(AnimState_Shoot);
    }

    protected override void OnHurt(Entity attacker)
    {
        base.OnHurt(attacker);

        animator.Play(AnimState_Hurt);
    }
}
