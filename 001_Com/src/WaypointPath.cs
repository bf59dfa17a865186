/*
 * Takes this object's children in order as waypoints on Awake and draws the path in the editor,
 * filled when unselected and wireframe when selected, adding a line from the last point back to
 * the first when closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointPath : MonoBehaviour
{
	public bool closed = true;
	public List<Transform> points { get; set; }

	void Awake()
	{
		AssignPoints();
	}

	public void AssignPoints()
	{
		points = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			points.Add(transform.GetChild(i));
		}
	}

	void OnDrawGizmos()
	{
		Color color = Color.white;
		color.a = 0.7f;
		Gizmos.color = color;

		DrawPath(false);
	}

	void OnDrawGizmosSelected()
	{
		DrawPath();
	}

	public void DrawPath(bool wireframe = true)
	{
		// Awake does not run in the editor, so points are gathered again on each draw, which also
		// picks up edited children.
		AssignPoints();
		for (int i = 0; i < points.Count; i++)
		{
			// Point
			if (wireframe)
				Gizmos.DrawWireSphere(points[i].transform.position, 0.5f);
			else
				Gizmos.DrawSphere(points[i].transform.position, 0.5f);

			if (!closed && i == points.Count - 1)
				break;

			Transform point = points[i];
			Transform nextPoint = i == points.Count - 1 ? points[0] : points[i + 1];

			// Line
			Gizmos.DrawLine(point.transform.position, nextPoint.transform.position);
		}
	}
}
