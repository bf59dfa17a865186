/*
 * Once in Awake, sizes the camera's pixel rectangle to the set ratio, filling the full screen
 * width or height as aspectType picks and centering along the other axis.
 */
using UnityEngine;

/// <summary>
/// Fits the camera viewport to a fixed aspect ratio, centered on the screen.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraViewportRatioController : MonoBehaviour
{
	public AspectType aspectType;
	public float aspectRatioWidth = 2;
	public float aspectRatioHeight = 3;
	
	public enum AspectType
	{
		Width,
		Height
	}
	
	private void Awake()
	{
		Rect pixelRect = new Rect();
		
		if (aspectType == AspectType.Width)
		{
			pixelRect.width = Screen.width;
			// Example: a 1080x1920 screen with a 2:3 ratio gives height 1080 / 2 * 3 = 1620, so y
			// = (1920 - 1620) / 2 = 150.
			pixelRect.height = (pixelRect.width / aspectRatioWidth) * aspectRatioHeight;
			
			pixelRect.y = (Screen.height - pixelRect.height) / 2;
		}
		else if (aspectType == AspectType.Height)
		{
			pixelRect.height = Screen.height;
			pixelRect.width = (pixelRect.height / aspectRatioHeight) * aspectRatioWidth;
			
			pixelRect.x = (Screen.width - pixelRect.width) / 2;
		}

		GetComponent<Camera>().pixelRect = pixelRect;
	}
}
