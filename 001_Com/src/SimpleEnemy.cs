/*
 * An enemy run by a two-state machine: it guards its spawn position and chases a player that
 * enters its trigger or hurts it. The states call back into this class: SeekPath asks the
 * Pathfinding Seeker for a path, OnPathCompleted stores the result, and FollowCurrentPath walks
 * its waypoints in turn, while MoveTowards and LookAt steer straight at a target in sight. Update
 * skips the machine entirely while hurt, and touching an entity with another tag damages and
 * pushes it.
 */
using UnityEngine;
using Pathfinding;
using Prime31;
using Prime31.StateKit;

public class SimpleEnemy : Enemy
{
    public Seeker seeker;
    public ProjectileWeapon weapon;
    public float firingDistance = 5f;
    public float firingInterval = 0.3f;
    public float movementSpeed = 10f;
    public float rotateSpeed = 20f;
    public float lostTargetDistance = 5f;
    public float nextWaypointDistance = 0.5f;
    public int damage = 5;
    public float damageForce = 50f;
    public LayerMask obstacleLayers = -1;

    /// <summary>
    /// Index of the waypoint being walked to; reset to 0 with each new path.
    /// </summary>
    int currentPathPointIndex;
    /// <summary>
    /// Set at the last waypoint and stops movement until a new path arrives.
    /// </summary>
    bool reachedPathEnd;

    public SKStateMachine<SimpleEnemy> machine { get; set; }
    public Vector3 guardPosition { get; set; }
    public Entity currentTarget { get; set; }
    public Path currentPath { get; set; }

    // ===================================================================
    // Init

    protected override void Awake()
    {
        base.Awake();
        // Captured in Awake, before Start builds the state machine, so the guard state's first
        // path leads back here.
        guardPosition = transform.position;
    }

    void Start()
    {
        // Guard is the initial state, so its begin requests a path to guardPosition straight away.
        machine = new SKStateMachine<SimpleEnemy>(this, new SimpleEnemy_Guard());
        // Without a seeker no path is sought: the chase state only fires at or walks at a target in
        // sight.
        machine.addState(new SimpleEnemy_Chase());
    }

    void OnEnable()
    {
        if (seeker != null)
        {
            // Subscribed while enabled and removed on disable, so a disabled enemy receives no
            // path results.
            seeker.pathCallback += OnPathCompleted;
        }
    }

    void OnDisable()
    {
        if (seeker != null)
        {
            seeker.pathCallback -= OnPathCompleted;
        }
    }

    // ===================================================================
    // Update

    void Update()
    {
        if (isHurt) return;
        // While hurt the machine is paused, so neither state moves or fires.
        machine.update(Time.deltaTime);
    }

    public void LookAt(Vector3 targetPosition)
    {
        Vector3 direction = targetPosition - transform.position;
        direction.y = 0;
        if (direction == Vector3.zero)
        {
            return;
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(direction, Vector3.up), rotateSpeed * Time.deltaTime);
    }

    public void MoveTowards(Vector3 targetPosition)
    {
        // Flattening the target keeps the move horizontal. The step follows the current facing,
        // not the direct line, so the enemy curves in as LookAt turns it; at speed 10 and 60 fps
        // each step is about 0.17 units.
        targetPosition.y = transform.position.y;
        LookAt(targetPosition);

        Vector3 direction = transform.forward * movementSpeed * Time.deltaTime;
        _rigidbody.MovePosition(transform.position + direction);
    }

    public void SeekPath(Vector3 targetPosition)
    {
        if (seeker == null) return;

        targetPosition.y = transform.position.y;

        // The path is computed asynchronously and comes back through OnPathCompleted;
        // NNConstraint.None removes limits on which nodes count as nearest to the start and end.
        ABPath path = ABPath.Construct(transform.position, targetPosition);
        path.nnConstraint = NNConstraint.None;
        seeker.StartPath(path);
    }

    public bool IsCurrentTargetInLineOfSight()
    {
        if (currentTarget == null)
        {
            return false;
        }

        Vector3 direction = currentTarget.transform.position - transform.position;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, direction, out hit, direction.magnitude, obstacleLayers, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.gameObject != currentTarget.gameObject)
            {
                return false;
            }
        }

        return true;
    }

    public void FollowCurrentPath()
    {
        if (currentPath == null)
        {
            return;
        }

        // The waypoint takes the enemy's height, so only horizontal distance counts.
        Vector3 pathPointPosition = currentPath.vectorPath[currentPathPointIndex];
        pathPointPosition.y = transform.position.y;
        // Within nextWaypointDistance the index advances, or the end is flagged at the last point.
        // Example: with 3 waypoints the index goes 0, 1, 2, and reaching point 2 sets
        // reachedPathEnd.
        if (Vector3.Distance(transform.position, pathPointPosition) < nextWaypointDistance)
        {
            if (currentPathPointIndex < currentPath.vectorPath.Count - 1)
            {
                currentPathPointIndex++;
            }
            else if (currentPathPointIndex == currentPath.vectorPath.Count - 1)
            {
                reachedPathEnd = true;
            }
        }

        if (!reachedPathEnd)
        {
            MoveTowards(currentPath.vectorPath[currentPathPointIndex]);
        }
    }

    // ===================================================================
    // Event Callbacks

    void OnPathCompleted(Path path)
    {
        // A failed path is logged and dropped, and the previous path stays in use.
        if (path.error)
        {
            Debug.LogWarning(path.errorLog);
            return;
        }

        currentPath = path;
        currentPathPointIndex = 0;
        reachedPathEnd = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        Entity otherEntity = collision.collider.GetComponent<Entity>();
        if (otherEntity != null && otherEntity.entityTag != entityTag)
        {
            otherEntity.ApplyDamage(damage, collision.contacts[0].point, this);

            Vector3 force = otherEntity.transform.position - transform.position;
            force.y = 0;
            force = force.normalized * damageForce;
            otherEntity.AddForce(force);
        }
    }

    void OnTriggerEnter(Collider otherCollider)
    {
        if (currentTarget == null)
        {
            PlayerEntity player = otherCollider.GetComponent<PlayerEntity>();
            if (player != null)
            {
                currentTarget = player;
                // Only the first player to enter while no target is set is chased; later entries
                // are ignored until the target is cleared.
                machine.changeState<SimpleEnemy_Chase>();
            }
        }
    }

    protected override void OnHurt(Entity attacker)
    {
        base.OnHurt(attacker);
        // Any player attacker replaces the current target, even mid-chase, and the machine is
        // switched to chase.
        if (attacker is PlayerEntity)
        {
            currentTarget = attacker;
            machine.changeState<SimpleEnemy_Chase>();
        }
    }
}
