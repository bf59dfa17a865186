/*
 * Spins the object by angles degrees per second on each local axis, optionally ignoring
 * Time.timeScale.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
	public Vector3 angles;
	public bool unscaledTimeUpdate;

	private float deltaTime;

	void Update () {
		deltaTime = unscaledTimeUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
		transform.localEulerAngles += angles * deltaTime;
	}
}
