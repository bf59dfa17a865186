/*
 * Adds angles in degrees per second to the local Euler angles; unscaled time keeps it turning
 * while timeScale is zero.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour
{
	public Vector3 angles;
	public bool unscaledTimeUpdate;
	
	private float deltaTime;
	
	private void Update()
	{
		deltaTime = unscaledTimeUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
		
		transform.localEulerAngles += angles * deltaTime;
	}
}
