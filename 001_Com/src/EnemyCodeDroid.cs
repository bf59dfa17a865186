/*
 * Drives a droid enemy through a state machine that starts in Standby. Update does nothing while
 * hurt, stunned or when the game has not started; otherwise it steps the state machine, then
 * either drags velocity toward zero or caps it at movementSpeed, moves, and refreshes the
 * animator. States set movementSpeed, and this class turns it into velocity limits. Touching a
 * visible entity with no target, or any detection, sends the droid into Alert to inspect the
 * target's position; being hurt in Alert restarts that inspection at the current target.
 */
using Prime31.StateKit;
using UnityEngine;

public class EnemyCodeDroid : GenericEnemy {
	
	public EnemyCodeDroidAnimationController  animationController;
	
	public WaypointMover patrolMover;
	public AstarPathMover pathfinderMover;
	
	public ProjectileWeapon projectileWeapon;
	public Grenade grenadePrefab;
	public Transform grenadePositioner;
	public float inactiveGrenadeScale = 0.4f;
	
	public Transform throwTargetPositionIndicatorPrefab;
	public Vector3 throwTargetPositionIndicatorOffset = new Vector3(0, 1, 0);
	
	public bool shouldStayGrounded = true;
	
	public float accel = 10;
	public float drag = 10;
	
	public float walkAccel = 20;
	public float walkSpeed = 5;
	public float runAccel = 40;
	public float runSpeed = 10;
	
	public float targetLostIdleDuration = 2;
	public float shootProbability = 0.7f;
	public float throwGrenadeProbility = 0.3f;
	public float shootRange = 5;
	public float extraShootRange = 5;
	public float throwGrenadeRange = 7;
	public float firingInterval = 1;
	public bool canThrowGrenade = true;
	public float throwAngle = 20;
	public float throwTargetPositionOffset = 1;
	public float defaultThrowDistance = 7;
	
	/// <summary>
	/// Set by the states; Update treats zero or less as braking and a positive value as a speed
	/// cap, and the animation controller copies it into the animator.
	/// </summary>
	public float movementSpeed { get; set; }
	
	public Vector3 startPosition { get; private set; }
	public Quaternion startRotation { get; private set; }
	
	public SKStateMachine<EnemyCodeDroid> stateMachine { get; private set; }
	
	protected override void Start ()
	{
		base.Start();
		
		this.startPosition = this.transform.position;
		this.startRotation = this.transform.rotation;
		
		// setup the StateMachine with the starting state
		this.stateMachine = new SKStateMachine<EnemyCodeDroid>( this, new EnemyCodeDroid_Standby() );
		
		// add states for the StateMachine to manage
		stateMachine.addState(new EnemyCodeDroid_Idle());
		stateMachine.addState(new EnemyCodeDroid_Patrol());
		stateMachine.addState(new EnemyCodeDroid_Alert());
		stateMachine.addState(new EnemyCodeDroid_Seek());
		stateMachine.addState(new EnemyCodeDroid_AttackDecision());
		stateMachine.addState(new EnemyCodeDroid_Shoot());
		stateMachine.addState(new EnemyCodeDroid_ThrowGrenade());
	}
	
	protected override void Update ()
	{
		// These returns come before base.Update, so no inherited per-frame work runs either while
		// hurt, stunned or outside a started game.
		if (this.isHurt)
			return;
		if (this.isStun)
			return;
		if (Singleton<GameManager>.instance.gameState != GameState.Started)
			return;
		

		base.Update();
		
		this.stateMachine.update(GameTime.deltaTime);
		
		// Forced to zero every airborne frame, so the droid only brakes in the air and the states
		// must set a speed again after landing.
		if (this.shouldStayGrounded && !this.isGrounded)
			this.movementSpeed = 0;
		
		if (this.movementSpeed <= 0)
		{
			// Example: velocity 4 with drag 10 and a 0.02 s frame gives a cut of 0.8, leaving 3.2;
			// a 0.15 s frame gives a cut of 6 > 4, so velocity becomes zero instead of reversing.
			var retarding = this.velocity * this.drag * GameTime.deltaTime;
			// do not retard our movement more than we have movement. happens when we are capped from the previous move.
			if (retarding.sqrMagnitude > this.velocity.sqrMagnitude)
				this.velocity = Vector3.zero;
			else
				this.velocity -= retarding;
		}
		else
		{
			// cap our speed at this.movementSpeed
			if (this.velocity.sqrMagnitude > this.movementSpeed * this.movementSpeed)
				this.velocity = this.velocity.normalized * this.movementSpeed;
		}
		
		this.UpdateMovement();
		
		if (animationController != null)
			animationController.UpdateAnimator();
	}
	
	public void StartShoot ()
	{
		if (animationController != null)
		animationController.StartShoot();
	}
	
	public void EndShoot ()
	{
		if (animationController != null)
			animationController.EndShoot();
	}
	
	protected override void OnVisible (VisibilityEventRelay sender)
	{
		base.OnVisible(sender);
		
		if (animationController != null)
			animationController.animator.enabled = true;
	}
	
	/// <summary>
	/// The animator is switched off while unseen, except during ThrowGrenade: a disabled animator
	/// would never leave that state, so the completion event raised on its exit would not fire.
	/// </summary>
	protected override void OnInvisible (VisibilityEventRelay sender)
	{
		base.OnInvisible(sender);
		
		// DON'T update animation if is throwing grenade
		if (this.stateMachine != null && this.stateMachine.currentState is EnemyCodeDroid_ThrowGrenade)
			return;
		
		if (animationController != null)
			animationController.animator.enabled = false;
	}
	
	protected override void OnHurt (Entity attacker)
	{
		base.OnHurt (attacker);
		
		if (animationController != null)
			animationController.StartHurt();
		
		// Only reacts when already in Alert; this reads stateMachine without the null check used
		// in OnInvisible, so it relies on Start having run.
		if (this.stateMachine.currentState is EnemyCodeDroid_Alert && this.currentTarget != null)
		{
			var alertState = (EnemyCodeDroid_Alert)this.stateMachine.currentState;
			// Uses currentTarget (a player attacker has just become it); with none the inspection goes on.
			alertState.inspectPosition = this.currentTarget.transform.position;
			// Calling begin directly re-runs Alert's entry logic with the new inspect position
			// without a state change.
			alertState.begin();
			
			ToggleAlertIcon(true);
		}
	}
	
	protected override void OnTargetDetected ()
	{
		base.OnTargetDetected ();
		
		// inspectPosition can only be set on the state instance that changeState returns, so begin
		// is called again afterwards to run with this position; currentTarget must already be set
		// by the caller.
		var alertState = this.stateMachine.changeState<EnemyCodeDroid_Alert>();
		alertState.inspectPosition = this.currentTarget.transform.position;
		alertState.begin();
	}
	
	/// <summary>
	/// Hurt droids and invisible entities are ignored before the base handler runs, and only the
	/// first entity touched while no target is set becomes the target.
	/// </summary>
	protected override void OnCollidedWithEntity (Entity entity, Vector3 contactPoint)
	{
		if (this.isHurt)
			return;
		
		if (entity.invisible)
			return;
		
		base.OnCollidedWithEntity(entity, contactPoint);
		
		if (this.currentTarget == null)
		{
			this.currentTarget = entity;
			this.OnTargetDetected();
		}
	}
	
	protected override void OnGameCompletedOrGameOver ()
	{
		base.OnGameCompletedOrGameOver ();
		
		// Game completion or game over leaves the droid idle whatever it was doing.
		this.stateMachine.changeState<EnemyCodeDroid_Idle>();
	}
}
