using UnityEngine;

/// <summary>
/// Sits on an object that can ride a moving platform and carries it along: while it is on a
/// platform it follows the platform's movement each frame. Disabling it leaves the platform.
/// </summary>
public class MovingPlatformPassenger : MonoBehaviour
{
	/// <summary>
	/// The platform ridden, or null.
	/// </summary>
	public Transform platform { get; private set; }

	private Vector3 lastPlatformPosition;

	private void OnDisable()
	{
		RemoveFromPlatform();
	}

	/// <summary>
	/// Starts riding the platform from its current position.
	/// </summary>
	public void AddToPlatform(Transform platform)
	{
		this.platform = platform;
		lastPlatformPosition = platform.position;
	}

	/// <summary>
	/// Stops riding; safe to call when not on a platform.
	/// </summary>
	public void RemoveFromPlatform()
	{
		platform = null;
	}

	private void LateUpdate()
	{
		if (platform == null)
			return;

		// Moves by the platform's displacement since the last frame, like ObjectCarrierPassenger.
		transform.position += platform.position - lastPlatformPosition;
		lastPlatformPosition = platform.position;
	}
}
