using UnityEngine;

public static class CameraHelper {
	/// <summary>
	/// The first enabled camera whose GameObject has the tag, or fallback when there is none.
	/// </summary>
	public static Camera FindCameraByTag (string tag, Camera fallback = null) {
		foreach (Camera camera in Camera.allCameras) {
			if (camera.CompareTag(tag)) {
				return camera;
			}
		}
		return fallback;
	}
}
