/*
 * A floating joystick. A touch that begins inside the viewport rectangle starts a drag, and the
 * origin is anchored at that point. The thumb follows the finger, and axis comes from the offset
 * in centimetres after the deadzone and range are applied. Each frame Update first reads the
 * touches, then places the origin and thumb images at the start and current points.
 */
using UnityEngine;

public class VirtualJoystick : MonoBehaviour {
	public Canvas canvas;
	public Transform origin;
	public Transform thumb;
	/// <summary>
	/// Given in the viewport coordinates of the canvas camera, from 0 to 1 on each side.
	/// </summary>
	public Rect boundsInViewport;
	/// <summary>
	/// After the range clamp and the deadzone rescale, each component lies between -1 and 1.
	/// </summary>
	public Vector2 axis;
	public RectTransform boundsImage;
	
	private Vector3 startTouchPosition;
	private Vector3 currentTouchPosition;
	/// <summary>
	/// The finger being tracked; set to -1 on release.
	/// </summary>
	private int currentTouchId;
	private bool isDragging;
	
	/// <summary>
	/// Both are in centimetres of screen distance.
	/// </summary>
	public float deadzone = 0.5f;
	public float range = 2f;
	
	private void Update() {
		ProcessTouchControl();
		
		UpdateJoystick();
	}
	
	/// <summary>
	/// Clears the drag and the axis so the joystick does not resume stale input when it is enabled
	/// again.
	/// </summary>
	private void OnDisable() {
		isDragging = false;
		axis = Vector2.zero;
		ToggleJoystick(false);
	}
	
	private void OnTouchDown(Vector3 screenPoint) {
		if(IsWithinBounds(screenPoint)) {
			isDragging = true;
			startTouchPosition = screenPoint;
			currentTouchPosition = screenPoint;
			ToggleJoystick(true);
		}
	}
	
	private void OnTouching(Vector3 screenPoint) {
		currentTouchPosition = screenPoint;
		var touchDistanceInPixels = currentTouchPosition - startTouchPosition;
		// Dividing by pixels per centimetre gives the same physical travel on screens of any
		// density.
		var touchDistanceInCm = touchDistanceInPixels / UnitConverter.ScreenPixelsPerCm;
		
		// clamp within range
		if(touchDistanceInCm.sqrMagnitude > range*range) {
			touchDistanceInCm = touchDistanceInCm.normalized * range;
			touchDistanceInPixels = touchDistanceInCm * UnitConverter.ScreenPixelsPerCm;
			startTouchPosition = currentTouchPosition - touchDistanceInPixels;
		}
		
		// deadzone
		if(Mathf.Abs(touchDistanceInCm.x) < deadzone) {
			axis.x = 0f;
		}
		else {
			axis.x = (touchDistanceInCm.x - (deadzone * Mathf.Sign(touchDistanceInCm.x))) / (range - deadzone);
		}
		if(Mathf.Abs(touchDistanceInCm.y) < deadzone) {
			axis.y = 0f;
		}
		else {
			axis.y = (touchDistanceInCm.y - (deadzone * Mathf.Sign(touchDistanceInCm.y))) / (range - deadzone);
		}
	}
	
	private void OnTouchUp() {
		isDragging = false;
		// Vector3.zero converts implicitly to a Vector2.
		axis = Vector3.zero;
		currentTouchId = -1;
		ToggleJoystick(false);
	}
	
	private void ProcessMouseControl() {
		if(!isDragging && Input.GetMouseButtonDown(0)) {
			OnTouchDown(Input.mousePosition);
		}
		else if(isDragging && Input.GetMouseButton(0)) {
			OnTouching(Input.mousePosition);
		}
		else if(isDragging && Input.GetMouseButtonUp(0)) {
			OnTouchUp();
		}
	}
	
	private void ProcessTouchControl() {
		// Only the first began touch is taken. If it lies outside the bounds, no drag starts.
		if(!isDragging && Input.touchCount > 0) {
			foreach(var touch in Input.touches) {
				if(touch.phase == TouchPhase.Began) {
					currentTouchId = touch.fingerId;
					OnTouchDown(touch.position);
					break;
				}
			}
		}
		else if(isDragging) {
			// A drag ends when every finger is lifted.
			if(Input.touchCount == 0) {
				OnTouchUp();
			}
			else {
				foreach(var touch in Input.touches) {
					if(touch.fingerId == currentTouchId) {
						// Ended or Canceled ends the drag. If the tracked finger is not in the
						// list, nothing changes this frame.
						if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) {
							OnTouching(touch.position);
						}
						else {
							OnTouchUp();
						}
						
						break;
					}
				}
			}
		}
	}
	
	private void UpdateJoystick() {
		var localPoint = new Vector2();
		// Maps both screen points into this RectTransform's local space through the canvas camera
		// every frame.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, startTouchPosition, canvas.worldCamera, out localPoint);
		origin.localPosition = localPoint;
		
		localPoint = new Vector2();
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, currentTouchPosition, canvas.worldCamera, out localPoint);
		thumb.localPosition = localPoint;
	}
	
	private void ToggleJoystick(bool visible) {
		origin.gameObject.SetActive(visible);
		thumb.gameObject.SetActive(visible);
	}
	
	private bool IsWithinBounds(Vector2 screenPoint) {
		var viewportCoord = canvas.worldCamera.ScreenToViewportPoint(screenPoint);
		return boundsInViewport.Contains(viewportCoord);
	}
	
	private Vector2 ClampWithinBounds(Vector2 screenPoint) {
		var viewportCoord = canvas.worldCamera.ScreenToViewportPoint(screenPoint);
		// Clamps each viewport coordinate to the rectangle; for example, x = 0.7 with xMax 0.5
		// becomes 0.5.
		viewportCoord.x = Mathf.Clamp(viewportCoord.x, boundsInViewport.xMin, boundsInViewport.xMax);
		viewportCoord.y = Mathf.Clamp(viewportCoord.y, boundsInViewport.yMin, boundsInViewport.yMax);
		return canvas.worldCamera.ViewportToScreenPoint(viewportCoord);
	}
	
	private void UpdateBoundsImage() {
		if(boundsImage == null) {
			return;
		}
		
		var minBounds = new Vector2();
		// Mapping the screen corners (0,0) and (width,height) gives the screen size in local
		// units.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, Vector2.zero, canvas.worldCamera, out minBounds);
			
		var maxBounds = new Vector2();
		var screenViewportSize = new Vector2(Screen.width, Screen.height);
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, screenViewportSize, canvas.worldCamera, out maxBounds);
		
		var viewportSize = maxBounds - minBounds;
		
		var imageSize = boundsImage.sizeDelta;
		imageSize.x = (viewportSize.x * boundsInViewport.width);
		imageSize.y = (viewportSize.y * boundsInViewport.height);
		boundsImage.sizeDelta = imageSize;
		
		var imagePosition = new Vector3();
		imagePosition.x = viewportSize.x * boundsInViewport.x;
		imagePosition.y = viewportSize.y * boundsInViewport.y;
		// The rectangle's x and y are measured from the bottom-left, so half the screen size is
		// subtracted. For example, a 1000-wide screen with x = 0 gives -500.
		boundsImage.localPosition = imagePosition - ((Vector3)viewportSize/2f); // measured from center
	}
}
