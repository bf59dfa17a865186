/*
 * Runs a boss enemy through a state machine and drives its spinning laser attack. Start records
 * the spawn pose, gathers the LaserWeapon components and registers the states, starting in
 * EnemyCodeBoss_Start; the ChangeState methods let states and timed Invoke calls switch state by
 * method name. StartLock charges every laser and schedules, through Invoke, the spin start, a
 * reversal of spin acceleration and EndLock. While isLockAttacking is set, Update turns objLasers
 * at lockSpinVel. Each scheduled lock attack moves the next charge time down toward its floor and
 * clamps the next duration at its maximum.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeBoss : GenericEnemy {

    public Vector3 startPosition { get; private set; }
    public Quaternion startRotation { get; private set; }
    public SKStateMachine<EnemyCodeBoss> stateMachine { get; private set; }

    //boss contents
    public LaserWeapon[] lasers;
    public bool shouldStayGrounded = true;
    public float accel = 10;
    public float drag = 10;
    public bool isLockAttacking = false;
    public float amLockLaserAnchorOffset = 0.5f;
    /// <summary>
    /// The Normal state reads these counters: a counter strictly above its threshold (101 against
    /// 100, not 100) is reset to zero and starts the melee or range attack.
    /// </summary>
    public int meleePoint = 0;
    public int rangePoint = 0;
    public int meleePointThreshold = 100;
    public int rangePointThreshold = 100;
    public bool DEBUGActivateLock = false;
    //for lock laser
    public GameObject objLasers;
    public float lockSpinAccel = 10f;
    public float lockSpinVel;
    public float lockSpinVelMax = 200f;
    public bool lockSpin = false;
    public float lockLaserDuration = 10;
    public float lockLaserDurationIncrement = 0.4f;
    public float lockLaserDurationMax = 5;
    public float lockLaserChargeTime = 2;
    public float lockLaserChargeTimeMin = 1;
    public float lockLaserChargeDecrement = 0.2f;
    public float lockSpinSlowThres = .75f;

    protected override void Start()
    {
        base.Start();

        // Replaces any inspector value with the LaserWeapon components found once here on this
        // object and its active children; StartLock and EndLock act only on this array.
        lasers = GetComponentsInChildren<LaserWeapon>();

        this.startPosition = transform.position;
        this.startRotation = transform.rotation;

        // setup the StateMachine with the starting state
        this.stateMachine = new SKStateMachine<EnemyCodeBoss>(this, new EnemyCodeBoss_Start());

        // add states for the StateMachine to manage
        stateMachine.addState(new EnemyCodeBoss_Detect());
        stateMachine.addState(new EnemyCodeBoss_AtkModeLock());
        stateMachine.addState(new EnemyCodeBoss_AtkModeMelee());
        stateMachine.addState(new EnemyCodeBoss_AtkModeRange());
        stateMachine.addState(new EnemyCodeBoss_AtkModeHarass());
        stateMachine.addState(new EnemyCodeBoss_AtkModeCross());
        stateMachine.addState(new EnemyCodeBoss_Normal());
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // Calls StartLock every frame until a StartLock call that schedules its timers clears the
        // flag, which happens on the first call when lasers is set.
        if (DEBUGActivateLock)
        {
            StartLock(true);
        }

        if (isLockAttacking)
        {
            // Velocity changes only while it is at least 0 and strictly below the cap, and is then
            // clamped into 0..lockSpinVelMax; with accel 10 and cap 200 it takes 20 s to reach
            // full spin.
            if (lockSpinVel < lockSpinVelMax &&  lockSpinVel >= 0)
            {
                lockSpinVel += lockSpinAccel * Time.deltaTime;
            }
            if (lockSpinVel >= lockSpinVelMax)
            {
                lockSpinVel = lockSpinVelMax;
            }
            if (lockSpinVel < 0)
            {
                lockSpinVel = 0;
            }
            // Rotate defaults to local space, so objLasers turns about its own up axis by
            // lockSpinVel degrees per second, scaled by frame time.
            objLasers.transform.Rotate(Vector3.up * lockSpinVel * Time.deltaTime);           
        }

    }

    public void ChangeStateDetect()
    {
        stateMachine.changeState<EnemyCodeBoss_Detect>();
    }

    public void ChangeStateLock()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeLock>();
    }

    public void ChangeStateMelee()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeMelee>();
    }

    public void ChangeStateRange()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeRange>();
    }

    public void ChangeStateHarass()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeHarass>();
    }

    public void ChangeStateCross()
    {
        stateMachine.changeState<EnemyCodeBoss_AtkModeCross>();
    }

    public void ChangeStateNormal()
    {
        stateMachine.changeState<EnemyCodeBoss_Normal>();
    }

    /// <summary>
    /// With invokeEndLock false no end, reversal or duration step is scheduled, so the caller must
    /// call EndLock itself; isLockAttacking is set only when the array holds at least one laser.
    /// </summary>
    public void StartLock(bool invokeEndLock = true)
    {
        if (lasers != null)
        {
            foreach (var l in lasers)
            {
                l.chargeDuration = lockLaserChargeTime;
                l.Activate();
                isLockAttacking = true;
            }
            // Lasers were just given the old charge time; the next call gets 2 - 0.2 = 1.8 s with
            // the defaults, never less than lockLaserChargeTimeMin.
            lockLaserChargeTime -= lockLaserChargeDecrement;
            lockLaserChargeTime = (lockLaserChargeTime < lockLaserChargeTimeMin) ? lockLaserChargeTimeMin : lockLaserChargeTime;
            // Uses the already reduced time, so on the first call the lasers charge for 2 s while
            // the spin flag is set at 1.8 s.
            Invoke("LockSpinStart", lockLaserChargeTime);
            if (invokeEndLock)
            {
                // First call with defaults: acceleration flips at 10 * 0.75 = 7.5 s and EndLock
                // runs at 10 + 1.8 = 11.8 s.
                Invoke("LockInvertSpinAccel", lockLaserDuration * 0.75f);
                Invoke("EndLock", lockLaserDuration + lockLaserChargeTime);
                // 10 + 0.4 = 10.4 is capped to lockLaserDurationMax (5), so later scheduled
                // attacks flip at 3.75 s and end at 5 s plus the charge time.
                lockLaserDuration += lockLaserDurationIncrement;
                lockLaserDuration = (lockLaserDuration > lockLaserDurationMax) ? lockLaserDurationMax : lockLaserDuration;
                DEBUGActivateLock = false;
            }
        }
    }

    /// <summary>
    /// Leaves lockSpinVel and the current sign of lockSpinAccel as they are, so the next attack
    /// starts from those values.
    /// </summary>
    public void EndLock()
    {
        if (lasers != null)
        {
            foreach (var l in lasers)
            {
                l.Deactivate();
                isLockAttacking = false;
            }
        }
        LockSpinTrigger(false);
    }

    /// <summary>
    /// Called once per scheduled lock attack, so the sign of lockSpinAccel alternates from one
    /// attack to the next.
    /// </summary>
    void LockInvertSpinAccel()
    {
        lockSpinAccel *= -1f;
    }

    void LockSpinTrigger(bool val = true)
    {
        lockSpin = val;
    }

    // Invoke calls only a method without parameters.
    void LockSpinStart()
    {
        LockSpinTrigger();
    }

}
