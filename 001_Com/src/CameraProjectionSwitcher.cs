using UnityEngine;
using System.Collections;

/// <summary>
/// Turns a perspective camera into an orthographic one over a time: the field of view narrows
/// (eased by easeExponent, so the change speeds up towards the end), then the camera switches to
/// orthographic with the given size.
/// </summary>
public static class CameraProjectionSwitcher
{
	private const float MinFieldOfView = 1f;

	public static IEnumerator SwitchOrthographic (Camera camera, float orthographicSize, float duration, float easeExponent)
	{
		float startFieldOfView = camera.fieldOfView;
		float time = 0f;
		while (time < duration)
		{
			float t = Mathf.Pow(time / duration, easeExponent);
			camera.fieldOfView = Mathf.Lerp(startFieldOfView, MinFieldOfView, t);
			yield return null;
			time += Time.deltaTime;
		}

		camera.orthographic = true;
		camera.orthographicSize = orthographicSize;
		camera.fieldOfView = startFieldOfView;
	}
}
