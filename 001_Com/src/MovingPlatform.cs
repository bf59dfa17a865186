using UnityEngine;

/// <summary>
/// A platform that goes from waypoint to waypoint of the WaypointMover on its object, at speed, while
/// canMove is set, and carries what stands on it. It stops on each waypoint it reaches and heads for
/// the next one the mover picks. An Entity whose solid collider enters the platform's trigger rides
/// it through a MovingPlatformPassenger (added to the rider when it has none) until it leaves.
/// </summary>
public class MovingPlatform : MonoBehaviour
{
	public float speed = 2f;

	/// <summary>
	/// Cleared in the scene for a platform that waits for its switch (MovingPlatformSwitchController).
	/// </summary>
	public bool canMove = true;

	public WaypointMover waypointMover { get; private set; }

	/// <summary>
	/// True while the platform stands on the waypoint it last reached; the mover then already points
	/// at the next one.
	/// </summary>
	public bool reachedWaypoint { get; private set; }

	/// <summary>
	/// The route is taken up here, before any Start, so a switch that lets the platform go from its
	/// Start finds the mover already pointing past the waypoint the platform stands on.
	/// </summary>
	private void Awake()
	{
		waypointMover = GetComponent<WaypointMover>();
		waypointMover.SetNearestWaypointAsCurrent();
		CheckReachedWaypoint();
	}

	private void Update()
	{
		if (CheckReachedWaypoint() || !canMove)
		{
			return;
		}

		reachedWaypoint = false;
		transform.position = Vector3.MoveTowards(transform.position, waypointMover.GetCurrentWaypoint().position, speed * GameTime.deltaTime);
	}

	/// <summary>
	/// On the waypoint it heads for, the platform has reached it and the mover is asked for the next
	/// one (even while the platform cannot move). True when there is nowhere to go this frame.
	/// </summary>
	private bool CheckReachedWaypoint()
	{
		Transform waypoint = waypointMover.GetCurrentWaypoint();
		if (waypoint == null)
		{
			return true;
		}

		if (transform.position == waypoint.position)
		{
			reachedWaypoint = true;
			waypointMover.UpdatMover();
			return true;
		}

		return false;
	}

	private void OnTriggerEnter(Collider otherCollider)
	{
		if (otherCollider.isTrigger || otherCollider.GetComponent<Entity>() == null)
		{
			return;
		}

		MovingPlatformPassenger passenger = otherCollider.GetComponent<MovingPlatformPassenger>();
		if (passenger == null)
		{
			passenger = otherCollider.gameObject.AddComponent<MovingPlatformPassenger>();
		}
		passenger.AddToPlatform(transform);
	}

	private void OnTriggerExit(Collider otherCollider)
	{
		MovingPlatformPassenger passenger = otherCollider.GetComponent<MovingPlatformPassenger>();
		if (passenger != null && passenger.platform == transform)
		{
			passenger.RemoveFromPlatform();
		}
	}
}
