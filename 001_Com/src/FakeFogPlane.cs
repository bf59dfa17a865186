/*
 * Fades a fog plane as the main camera rises above it. Start applies the chosen color, and each
 * LateUpdate maps the camera's height over the plane, taken from the fade range, onto the
 * material's alpha only, keeping that color.
 */
using UnityEngine;

public class FakeFogPlane : MonoBehaviour {
	public Renderer planeRenderer;
	public Color planeColor = Color.white;
	public float fadeDistanceMin;
	public float fadeDistanceMax = 10f;
	private Camera targetCamera;
	private Transform targetCameraTransform;

	private void Start() {
		targetCamera = Camera.main;
		targetCameraTransform = targetCamera.transform;
		planeRenderer.material.color = planeColor;
	}

	private void LateUpdate() {
		float distance = targetCameraTransform.position.y - transform.position.y;
		Color planeColor = planeRenderer.material.color;
		planeColor.a = MathHelper.Map(distance, fadeDistanceMin, fadeDistanceMax, 0, 1f);
		planeRenderer.material.color = planeColor;
	}
}
