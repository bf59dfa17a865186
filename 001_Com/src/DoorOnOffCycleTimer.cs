/*
 * Toggles a door back and forth, holding it open for openDuration and closed for closeDuration.
 */
using UnityEngine;

public class DoorOnOffCycleTimer : MonoBehaviour {
	public Door door;
	public float openDuration = 1f;
	public float closeDuration = 1f;
	private float elapsedTime;
	private float duration;

	private void Update() {
		elapsedTime += GameTime.deltaTime;

		duration = (door.isOpened ? openDuration : closeDuration);
		if(elapsedTime > duration) {
			// Resetting to zero drops any time past the limit instead of carrying it into the next
			// phase.
			elapsedTime = 0;
			door.isOpened = !door.isOpened;
		}
	}
}
