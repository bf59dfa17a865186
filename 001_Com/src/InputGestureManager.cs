using UnityEngine;
using System;


/// <summary>
/// Kept across scenes; any later instance destroys itself, so only one reads input.
/// </summary>
public class InputGestureManager : MonoBehaviour {
	public static event Action<float> PinchInputEvent;
	private static InputGestureManager instance;
	private Vector3 mouseTwistPivot;
	private Vector3 previousMousePosition;

	public float minPinchNormalizedDistance = 0.01f;
	public float minPinchDirectionDotProduct = -0.7f;

	void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(instance.gameObject);
		}
		else if (instance != this) {
			Destroy(gameObject);
		}
	}

	void OnDestroy () {
		if (instance == this) {
			instance = null;
		}
	}

	void Update () {
		//use touch screen for mobile platform
		UpdateTouchPinchGesture();
	}

	void UpdateTouchPinchGesture () {
		// No work is done while nothing listens.
		if (PinchInputEvent == null) return;

		// Check for two-finger touch input
		if (Input.touchCount == 2) {
	
	        // Store both touches.
	        Touch touchOne = Input.touches[0];
	        Touch touchTwo = Input.touches[1];
	        
	        // Find out if at least one touch is moving
	        // Do nothing if both touches are stationary.
	        if (touchOne.phase != TouchPhase.Moved && touchTwo.phase != TouchPhase.Moved) return;

	        // Both touches must still be on the screen, either moving or stationary.
	        if (touchOne.phase != TouchPhase.Moved && touchOne.phase != TouchPhase.Stationary) return;
	        if (touchTwo.phase != TouchPhase.Moved && touchTwo.phase != TouchPhase.Stationary) return;
	        
	        // Touches must be moving...or at least one of them
	        // depending on the logic in previous if-statement
	        
	        // Find the position in the previous frame of each touch.
	        Vector3 touchOnePreviousPosition = touchOne.position - touchOne.deltaPosition;
	        Vector3 touchTwoPreviousPosition = touchTwo.position - touchTwo.deltaPosition;
	        
			// Calculate the distance between both touches in the previous frame and the current frame.
			// Then, compare them to determine the "pinch amount"
			// Positive values indicate "Pinch-In" motion
			// Negative values indicate "Pinch-Out" motion
			Vector3 deltaPositon = touchTwo.position - touchOne.position;
			float currentPinchDistance = deltaPositon.magnitude;
			Vector3 previousDeltaPosition = touchTwoPreviousPosition - touchOnePreviousPosition;
			float previousPinchDistance = previousDeltaPosition.magnitude;
			
	        // Calculate the difference of those two distance above
	        float pinchAmount = currentPinchDistance - previousPinchDistance;
			// Divided by screen width so the value does not depend on resolution. E.g. fingers
			// going from 100 to 130 px apart on a 1080 px wide screen give 30/1080 ≈ 0.028.
			float normalizedPinchAmount = pinchAmount / Screen.width;
			if (PinchInputEvent != null) {
				PinchInputEvent(normalizedPinchAmount);
			}
		}
	}

	void UpdateMousePinch () {
		if (PinchInputEvent == null) return;

		float mouseScroll = Input.GetAxis("Mouse ScrollWheel");
		if (Mathf.Abs(mouseScroll) > 0) {
			PinchInputEvent(mouseScroll);
		}
	}
}
