/*
 * A hovering enemy that chases its target horizontally, tilts toward its motion and spins a child
 * transform, ignoring hits that don't break defense while spinning. Each Update runs only outside
 * hurt or stun and while the game is Started, then calls base.Update, UpdateAction, the optional
 * weapon cycle and UpdateMovement in that order. The weapon cycle waits out a random interval,
 * counts down a short delay, enables all weapons for a fixed duration, then schedules the next
 * interval, and chasing pauses for both the delay and the firing. Wall contacts push it back.
 */
using UnityEngine;

/// <summary>
/// Enemies that always target the player, hover in the air, and uses a self-spinning movement
/// </summary>
public class EnemyCodeSpinner : GenericEnemy
{
    public float spinAccel = 10; // deg/s^2
    public float maxSpinSpeed = 1000; // deg/s

    public float tiltRange = 1;

    public Transform selfSpinningTarget;
    public Transform tiltTarget;

    public float accel = 10;
    public float maxSpeed = 100;
    public float drag = 10;

    public float repulsionForce = 50;
    public Transform contactEffectPrefab; // spawned when recieves repulsion force

    public bool canFire; // false: not attacking player
    public float weaponsActivationIntervalMin = 3;
    public float weaponsActivationIntervalMax = 5;
    public float weaponsActivationDuration = 5;
    public float weaponsActivationDelay = 0.5f;
    public ProjectileWeapon[] weapons;

    /// <summary>
    /// Set on every UpdateAction and read by ApplyDamage to decide whether a hit is blocked.
    /// </summary>
    protected bool isSpinning;
    protected float currentSpinSpeed;

    protected bool isWeaponsActivated;
    protected float lastWeaponsActivationTime;
    protected float nextWeaponsActivationInterval;
    protected float weaponsActivationCountdown;


    protected override void Start()
    {
        base.Start();

        SetNextWeaponsActivationInterval();
    }

    protected override void Update()
    {
        // The early returns skip the deltaTime-based countdown and movement, but the Time.time
        // comparisons in UpdateWeaponsFiring still count the skipped time.
        if (isHurt)
            return;

        if (isStun)
            return;

        if (Singleton<GameManager>.instance.gameState != GameState.Started)
            return;

        // don't do physics + detecton + damaged cal when game not start

        base.Update();

        UpdateAction();

        if (canFire)
            UpdateWeaponsFiring();

        UpdateMovement();
    }

    // player action (move around)
    protected void UpdateAction()
    {
        bool isHackingIrisShield = (IrisGadget.instance != null && IrisGadget.instance.isActivated);

        // Thrust applies only while no weapon phase is active or pending, so drag brings the
        // spinner to a stop before and during firing.
        if (isGrounded && currentTargetPosition != null && !isHackingIrisShield && !isHurt
            && !isWeaponsActivated && weaponsActivationCountdown <= 0)
        {
            Vector3 targetPosition = (Vector3)currentTargetPosition;

            // Y is dropped and the vector normalized, so thrust is horizontal and does not depend
            // on distance to the target.
            Vector3 accelVector = (targetPosition - transform.position);
            accelVector.y = 0;

            velocity += accelVector.normalized * accel * GameTime.deltaTime;

            if (velocity.sqrMagnitude > maxSpeed * maxSpeed)
                velocity = velocity.normalized * maxSpeed;
        }
        else
        {
            // Each frame removes the fraction drag*deltaTime of velocity: drag 10 at 0.02 s
            // removes 20%. When that fraction exceeds 1, velocity is zeroed instead of reversed.
            Vector3 dragAccelVec = velocity * drag * GameTime.deltaTime;

            if (dragAccelVec.sqrMagnitude > velocity.sqrMagnitude)
            {
                velocity = Vector3.zero;
            }
            else
            {
                velocity -= dragAccelVec;
            }
        }

        // tilt to the x,z velocity direction

        Quaternion tiltRotation = Quaternion.identity;

        if (velocity.sqrMagnitude > 0.1f)
        {
            Vector3 xzVelocity = velocity;
            xzVelocity.y = 0;

            // Lean grows with horizontal speed: at half of maxSpeed with tiltRange 1, up leans by
            // 0.5 toward the motion, about 27 degrees.
            float t = Mathf.Lerp(0, tiltRange, xzVelocity.magnitude / maxSpeed);

            Vector3 refVec = Vector3.up + xzVelocity.normalized * t;

            tiltRotation = Quaternion.FromToRotation(Vector3.up, refVec);
        }
        else
        {
            tiltRotation = Quaternion.identity;
        }

        tiltTarget.rotation = tiltRotation;

        isSpinning = true;

        if (isHackingIrisShield)
            isSpinning = false;

        float targetSpinSpeed = isSpinning ? maxSpinSpeed : 0;

        // Lerp closes the fraction spinAccel*deltaTime of the gap per frame (20% at 10 and 0.02
        // s), easing toward the target speed.
        currentSpinSpeed = Mathf.Lerp(currentSpinSpeed, targetSpinSpeed, (spinAccel * GameTime.deltaTime));

        selfSpinningTarget.Rotate(new Vector3(0, currentSpinSpeed, 0) * GameTime.deltaTime, Space.Self);
    }

    public override void ApplyDamage(int damage, Vector3 hitPosition, Entity attacker, bool breakDefense, float hurtDuration)
    {
        // Spinning holds unless the iris gadget was activated at the last UpdateAction.
        if (!breakDefense && isSpinning)
            return;

        base.ApplyDamage(damage, hitPosition, attacker, breakDefense, hurtDuration);
    }

    protected void SetNextWeaponsActivationInterval()
    {
        if (canFire)
        {
            // The interval is measured from the activation time, so it contains the firing
            // duration: with defaults, weapons rest 3 to 5 s after turning off. Without canFire it
            // keeps its old value.
            nextWeaponsActivationInterval = weaponsActivationDuration + Random.Range(weaponsActivationIntervalMin, weaponsActivationIntervalMax);
        }
    }

    void UpdateWeaponsFiring()
    {
        if (currentTarget != null)
        {
            if (weaponsActivationCountdown > 0)// activation delay is counting down
            {
                weaponsActivationCountdown -= GameTime.deltaTime;

                if (weaponsActivationCountdown <= 0)
                {
                    weaponsActivationCountdown = 0;
                    ToggleWeapons(true);
                }
            }
            else if (!isWeaponsActivated && (Time.time - lastWeaponsActivationTime > nextWeaponsActivationInterval))
            {
                // A positive countdown both blocks chasing and marks the delay phase on the next
                // frames.
                weaponsActivationCountdown = weaponsActivationDelay;
            }
        }
        else
        {
            // Losing the target cancels a pending delay; weapons already on are turned off only by
            // the duration check below.
            weaponsActivationCountdown = 0;
        }

        if (isWeaponsActivated && (Time.time - lastWeaponsActivationTime > weaponsActivationDuration))
        {
            ToggleWeapons(false);
        }
    }

    public void ToggleWeapons(bool activate)
    {
        if (isWeaponsActivated == activate)
            return;

        isWeaponsActivated = activate;

        for (int i = 0; i < weapons.Length; i++)
            weapons[i].gameObject.SetActive(isWeaponsActivated);

        if (isWeaponsActivated)
            lastWeaponsActivationTime = Time.time;
        else
            SetNextWeaponsActivationInterval();

        // Clearing the countdown lets UpdateAction resume chasing once weapons are off.
        weaponsActivationCountdown = 0;
    }

    protected override void OnTargetDetected()
    {
        base.OnTargetDetected();

        SetNextWeaponsActivationInterval();
    }

    protected override void OnHurt(Entity attacker)
    {
        base.OnHurt(attacker);

        // Switching weapons off also schedules the next activation interval.
        if (canFire)
            ToggleWeapons(false);
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        if (collision.contacts.Length > 0)
        {
            // get repulsion force

            Vector3 normal = collision.contacts[0].normal;

            // Only near-horizontal normals, such as walls, push back; floor and ceiling contacts
            // add nothing.
            if (Mathf.Abs(normal.y) < 0.01f)
            {
                // bounce back

                normal.y = 0;

                velocity += normal * repulsionForce;

                // spawn efffect

                if (contactEffectPrefab != null)
                    ObjectPool.Spawn(contactEffectPrefab, collision.contacts[0].point);
            }
        }
    }

    protected override void OnGameCompletedOrGameOver()
    {
        base.OnGameCompletedOrGameOver();

        if (canFire)
            ToggleWeapons(false);
    }
}
