using UnityEngine;

public static class CameraHelper
{
	/// <summary>
	/// The camera on the first active object with the tag, or fallback when there is none.
	/// </summary>
	public static Camera FindCameraByTag(string tag, Camera fallback = null)
	{
		GameObject cameraObject = GameObject.FindWithTag(tag);
		Camera camera = cameraObject != null ? cameraObject.GetComponent<Camera>() : null;
		return camera != null ? camera : fallback;
	}
}
