using Pathfinding;
using UnityEngine;

/// <summary>
/// Follows a path asked of the A* Seeker: SeekPath requests one from a start to an end, and while
/// the owner calls UpdateMover the current waypoint moves on along the path as this object comes
/// within nextWaypointDistance of it (on the ground plane), until the last one is reached. The
/// owner does the moving towards GetCurrentWaypoint. A path that fails leaves no path.
/// </summary>
public class AstarPathMover : MonoBehaviour
{
	/// <summary>
	/// The seeker on this object when unset.
	/// </summary>
	public Seeker seeker;
	public float nextWaypointDistance = 0.5f;

	private Path currentPath;
	private int currentWaypointIndex;

	public bool reachedPathEnd { get; private set; }

	void Awake()
	{
		if (seeker == null)
			seeker = GetComponent<Seeker>();
	}

	public void SeekPath(Vector3 start, Vector3 end)
	{
		seeker.StartPath(ABPath.Construct(start, end), OnPathCompleted);
	}

	public bool HasPath()
	{
		return currentPath != null;
	}

	public void UpdateMover()
	{
		if (currentPath == null || reachedPathEnd)
			return;

		// Every waypoint already within reach is passed in the same update, so the first one, the
		// start itself, does not hold the owner up.
		while (IsCurrentWaypointReached())
		{
			if (currentWaypointIndex < currentPath.vectorPath.Count - 1)
			{
				currentWaypointIndex++;
			}
			else
			{
				reachedPathEnd = true;
				break;
			}
		}
	}

	/// <summary>
	/// The path point to head for; the last one once the end is reached, this object's own position
	/// without a path.
	/// </summary>
	public Vector3 GetCurrentWaypoint()
	{
		if (currentPath == null)
			return transform.position;

		return currentPath.vectorPath[currentWaypointIndex];
	}

	private bool IsCurrentWaypointReached()
	{
		Vector3 toWaypoint = currentPath.vectorPath[currentWaypointIndex] - transform.position;
		toWaypoint.y = 0f;
		return toWaypoint.sqrMagnitude < nextWaypointDistance * nextWaypointDistance;
	}

	private void OnPathCompleted(Path path)
	{
		if (path.error || path.vectorPath == null || path.vectorPath.Count == 0)
		{
			Debug.LogWarning(path.errorLog);
			currentPath = null;
			return;
		}

		currentPath = path;
		currentWaypointIndex = 0;
		reachedPathEnd = false;
	}
}
