/*
 * Each LateUpdate copies the world-space bounds of a collider into four float properties on a
 * renderer's material, giving its shader a rectangle to clip against; UpdateClipping can also be
 * called directly to refresh it at once.
 */
using UnityEngine;

/// <summary>
/// Clipping sprites with alpha channel materials.
/// </summary>
public class AlphaClipController : MonoBehaviour
{
	public Renderer targetRenderer;
	public Collider clipRectCollider;
		
	private float clipRectTop;
	private float clipRectLeft;
	private float clipRectBottom;
	private float clipRectRight;
	private Bounds clipRectBounds;
	
	private void LateUpdate()
	{
		UpdateClipping();
	}
	
	public void UpdateClipping()
	{
		// Only the x and y extents of the bounds are used, so depth is ignored.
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
