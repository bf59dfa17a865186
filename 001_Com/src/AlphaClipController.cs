/*
 * Each frame after updates, copies the world-space bounds of a collider into four clip-rectangle
 * floats on a renderer's material, so a shader can clip against that rectangle in x and y.
 */
using UnityEngine;

public class AlphaClipController : MonoBehaviour {
	public Renderer targetRenderer;
	public Collider clipRectCollider;
	
	private float clipRectTop;
	private float clipRectLeft;
	private float clipRectBottom;
	private float clipRectRight;
	private Bounds clipRectBounds;

	void LateUpdate () {
		UpdateClipping();
	}

	public void UpdateClipping () {
		// Bounds are world-space and axis-aligned, so a rotated collider gives its enclosing box,
		// and z is ignored.
		clipRectBounds = clipRectCollider.bounds;
		
		clipRectLeft = clipRectBounds.min.x;
		clipRectRight = clipRectBounds.max.x;
		clipRectBottom = clipRectBounds.min.y;
		clipRectTop = clipRectBounds.max.y;
		
		targetRenderer.material.SetFloat("_ClipRectTop", clipRectTop);
		targetRenderer.material.SetFloat("_ClipRectLeft", clipRectLeft);
		targetRenderer.material.SetFloat("_ClipRectBottom", clipRectBottom);
		targetRenderer.material.SetFloat("_ClipRectRight", clipRectRight);
	}
}
