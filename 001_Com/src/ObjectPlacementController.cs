/*
 * Positions and scales its object against the screen edges seen through a camera, at the object's
 * world Z. Awake finds the camera by tag if none is set, records the starting scales and places
 * the object once; Update repeats this when setPlacementInUpdate is on. SetPlacement turns the
 * viewport corners into world points, aligns X and Y to an edge, the center or a stretch, and
 * writes scale X plus Y or Z according to objectPlane.
 */
using System;
using UnityEngine;

public class ObjectPlacementController : MonoBehaviour
{
	public enum ObjectPlane
	{
		XY,
		XZ
	}

	public enum VerticalAlignment
	{
		None,
		Top,
		Center,
		Bottom,
		Stretch
	}

	public enum HorizontalAlignment
	{
		None,
		Left,
		Center,
		Right,
		Stretch
	}

	[Serializable]
	public class Margin
	{
		//Constructor
		public Margin()
		{
		}

		//Constructor with values
		public Margin(float left, float top, float right, float bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		public float left;
		public float top;
		public float right;
		public float bottom;
	}


	public Camera					renderCamera;
	public string					renderCameraTag = "MainCamera";
	
	public ObjectPlacementController.VerticalAlignment		verticalAlignment;
	public ObjectPlacementController.HorizontalAlignment	horizontalAlignment;
	public ObjectPlacementController.ObjectPlane			objectPlane;
	public ObjectPlacementController.Margin					margin;

	public bool 				constrainProportions = true;
	public bool					isRelative;

    public float                scalePerMeter = 1;

	public bool 				setPlacementInUpdate;

	private float				originalHorizontalScale;
	private float				originalVerticalScale;

	private void Awake ()
	{
		//If no camera is setup, search the render camera using the tag
		if(renderCamera == null)
		{
			// Camera.allCameras holds only enabled cameras. The first one whose tag matches is
			// used, and if none matches, renderCamera stays null.
			foreach(Camera camera in Camera.allCameras)
			{
				if(camera.tag == renderCameraTag)
				{
					renderCamera = camera;
					break;
				}
			}
		}

		originalHorizontalScale = transform.localScale.x;
		originalVerticalScale = transform.localScale.y;

		// On the XZ plane the screen's vertical axis is scale Z, so the aspect used for
		// constrained stretching comes from Z.
		if(objectPlane == ObjectPlane.XZ)
		{
			originalVerticalScale = transform.localScale.z;
		}

		SetPlacement();
	}

	private void Update ()
	{
		if(setPlacementInUpdate)
		{
			SetPlacement();
		}
	}

    private void SetPlacement()
	{
		Transform containerTransform = transform;
		// Both corners use the object's world Z, so the width and height below are the visible
		// area at that depth.
		Vector3 bottomLeftPoint = GetScreenBottomLeftWorldPoint(containerTransform.position.z, renderCamera);
		Vector3 topRightPoint = GetScreenTopRightWorldPoint(containerTransform.position.z, renderCamera);
		
        float screenWidth =  topRightPoint.x - bottomLeftPoint.x;
		float screenHeight = topRightPoint.y - bottomLeftPoint.y;

        // Position X and Y
        Vector3 newPosition = new Vector3();

		// Starting from the current position leaves Z unchanged, along with any axis whose
		// alignment is None.
		if(isRelative)
		{
			newPosition = containerTransform.localPosition;
		}
		else
		{
			newPosition = containerTransform.position;
		}

        float newHorizontalScale = originalHorizontalScale;
        float newVerticalScale = originalVerticalScale;

        switch (horizontalAlignment)
        {
            case HorizontalAlignment.Left:
                // Margins place the object's pivot, not its edge, inside the screen edge.
                newPosition.x = bottomLeftPoint.x + margin.left;
                break;

            case HorizontalAlignment.Right:
                newPosition.x = topRightPoint.x - margin.right;
                break;

            case HorizontalAlignment.Center:
                newPosition.x = (bottomLeftPoint.x + topRightPoint.x) / 2;
                break;

            case HorizontalAlignment.Stretch:

                // The stretched scale is the width between the margins times scalePerMeter. With a
                // 10 m screen, scalePerMeter 1 and margins 1 and 1, the scale is 8.
                newHorizontalScale = screenWidth * scalePerMeter;
                newHorizontalScale -= (margin.left + margin.right) * scalePerMeter;

                // Shifting by half of each margin centers the object between the margins: screen x
                // from -5 to 5 with left 2 and right 0 gives x = 1.
                newPosition.x = (bottomLeftPoint.x + topRightPoint.x) / 2;
                newPosition.x = newPosition.x + margin.left / 2;
                newPosition.x = newPosition.x - margin.right / 2;

                // Keeps the starting aspect, e.g. scales of 2 by 1 stretched to 8 wide get a
                // vertical scale of 4. This is skipped when both axes stretch, so each fills its
                // own axis.
                if (constrainProportions && verticalAlignment != VerticalAlignment.Stretch)
                {
                    newVerticalScale = newHorizontalScale * originalVerticalScale /  originalHorizontalScale;
                }

                break;
        }

        switch (verticalAlignment)
        {
            case VerticalAlignment.Top:
                newPosition.y = topRightPoint.y - margin.top;
                break;

            case VerticalAlignment.Center:
                newPosition.y = (topRightPoint.y + bottomLeftPoint.y) / 2;
                break;

            case VerticalAlignment.Bottom:
                newPosition.y = bottomLeftPoint.y + margin.bottom;
                break;

            case VerticalAlignment.Stretch:

                // The vertical stretch fills the whole screen height; margin.top and margin.bottom
                // are not applied.
                newPosition.y = (topRightPoint.y + bottomLeftPoint.y) / 2;

                newVerticalScale = screenHeight * scalePerMeter;

                // Mirrors the horizontal Stretch case, deriving the horizontal scale from the
                // vertical one to keep the starting aspect.
                if (constrainProportions && horizontalAlignment != HorizontalAlignment.Stretch)
                {
                    newHorizontalScale = newVerticalScale * originalHorizontalScale /  originalVerticalScale;
                }

                break;
        }

		if(isRelative)
		{
			containerTransform.localPosition = newPosition;
		}
		else
		{
			containerTransform.position = newPosition;
		}

		// Scale
		Vector3 newScale = containerTransform.localScale;
		newScale.x = newHorizontalScale;

		// On the XZ plane scale Y keeps its current value, while position Y is still set above.
		if(objectPlane == ObjectPlane.XZ)
		{
			newScale.z = newVerticalScale;
		}
		else
		{
			newScale.y = newVerticalScale;
		}

		containerTransform.localScale = newScale;
	}

	// returns the ScreenBottomLeftPoint for the renderCamera
	public static Vector3 GetScreenBottomLeftWorldPoint(float positionZ, Camera renderCamera)
	{
		// ViewportToWorldPoint takes distance from the camera as z; this Z difference equals that
		// distance when the camera looks straight along +Z.
		float z = positionZ - renderCamera.transform.position.z;
		return renderCamera.ViewportToWorldPoint( new Vector3(0, 0, z) );
	}

	// returns the ScreenTopRightPoint for the renderCamera
	public static Vector3 GetScreenTopRightWorldPoint(float positionZ, Camera renderCamera)
	{
		float z = positionZ - renderCamera.transform.position.z;
		return renderCamera.ViewportToWorldPoint( new Vector3(1, 1, z) );
	}
}
