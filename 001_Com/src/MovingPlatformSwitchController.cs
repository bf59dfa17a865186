/*
 * Drives a moving platform as a door: opening lets it move, and with turnOffWhenReachedWaypoint
 * set it closes itself at the next waypoint.
 */
using UnityEngine;

public class MovingPlatformSwitchController : GenericDoor {
	public MovingPlatform movingPlatform;
	public bool turnOffWhenReachedWaypoint;
	private int lastOpenedWaypointIndex = -1;

	public override bool isOpened {
		get {
			return base.isOpened;
		}
		set {
			base.isOpened = value;
			movingPlatform.canMove = isOpened;

			if(isOpened) {
				// Update ignores the waypoint the platform rested on when switched on; e.g. opened
				// at index 2, it closes on reaching index 3.
				lastOpenedWaypointIndex = movingPlatform.waypointMover.currentWaypointIndex;
			}
		}
	}

	private void Update() {
		if(turnOffWhenReachedWaypoint && isOpened == true && movingPlatform.reachedWaypoint == true && movingPlatform.waypointMover.currentWaypointIndex != lastOpenedWaypointIndex) {
			isOpened = false;
		}
	}
}
