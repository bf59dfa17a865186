using UnityEngine;

/// <summary>
/// Goes along a WaypointPath: it keeps the waypoint its object is heading for and, on UpdatMover,
/// moves on to the next one once the object is within reachedWaypointDistance of it (on the ground
/// plane). The owner does the moving towards GetCurrentWaypoint. A closed path goes round and round;
/// an open one is walked back and forth.
/// </summary>
public class WaypointMover : MonoBehaviour
{
	/// <summary>
	/// The route; without one the owner has nothing to patrol.
	/// </summary>
	public WaypointPath path;
	public float reachedWaypointDistance = 1f;

	/// <summary>
	/// +1 along the path's order, -1 back along it (open paths only).
	/// </summary>
	private int direction = 1;

	public int currentWaypointIndex { get; private set; }

	/// <summary>
	/// Picks the waypoint nearest to this object, where a patrol starts or comes back to.
	/// </summary>
	public void SetNearestWaypointAsCurrent()
	{
		if (!HasPoints())
			return;

		float nearestDistance = float.PositiveInfinity;
		for (int i = 0; i < path.points.Count; i++)
		{
			float distance = (path.points[i].position - transform.position).sqrMagnitude;
			if (distance < nearestDistance)
			{
				nearestDistance = distance;
				currentWaypointIndex = i;
			}
		}
	}

	/// <summary>
	/// The waypoint to head for; null without a path or points.
	/// </summary>
	public Transform GetCurrentWaypoint()
	{
		if (!HasPoints())
			return null;

		currentWaypointIndex = Mathf.Clamp(currentWaypointIndex, 0, path.points.Count - 1);
		return path.points[currentWaypointIndex];
	}

	/// <summary>
	/// Called once per update while patrolling (the spelling is the callers').
	/// </summary>
	public void UpdatMover()
	{
		Transform waypoint = GetCurrentWaypoint();
		if (waypoint == null)
			return;

		Vector3 toWaypoint = waypoint.position - transform.position;
		toWaypoint.y = 0f;
		if (toWaypoint.sqrMagnitude < reachedWaypointDistance * reachedWaypointDistance)
		{
			MoveToNextWaypoint();
		}
	}

	private void MoveToNextWaypoint()
	{
		int count = path.points.Count;
		if (count < 2)
			return;

		if (path.closed)
		{
			currentWaypointIndex = (currentWaypointIndex + 1) % count;
			return;
		}

		// An open path turns back at either end.
		if (currentWaypointIndex + direction < 0 || currentWaypointIndex + direction >= count)
			direction = -direction;

		currentWaypointIndex += direction;
	}

	private bool HasPoints()
	{
		if (path == null)
			return false;

		// The path gathers its points in its Awake, which may not have run yet.
		if (path.points == null)
			path.AssignPoints();

		return path.points.Count > 0;
	}
}
