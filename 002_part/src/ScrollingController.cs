/*
 * Turns a single-finger drag into a scroll offset with inertia, bounds handling and an optional
 * target transform that follows it. UpdateScrolling, run from Update unless updateManually is set,
 * reads touches, damps and brakes the velocity, and moves scrollAmount by that velocity when not
 * dragging. It then applies the clamp, bounce or wrap rule and positions target. StartDrag,
 * Dragging and EndDrag share the last world drag position, its time and the last frame's delta,
 * and EndDrag turns that delta into momentum before raising DragEndedEvent with the delta.
 */
using System;
using UnityEngine;

public class ScrollingController : MonoBehaviour {
#region Events
	public event Action<Vector3> DragEndedEvent;
#endregion

#region Enums
	public enum ScrollDirectionType {
		Horizontal,
		Vertical,
		Both
	}

	public enum BoundsExceedingBehaviour {
		Clamp,
		Bounce,
		Wrap
	}
#endregion

#region Properties
	public Camera scrollAreaCamera;
	public string scrollAreaCameraTag = "MainCamera";
	public Transform target;
	public Collider scrollArea;
	public bool raycastOnScrollAreaOnly = true;
	/// <summary>
	/// -1 sets every bit, so by default the raycast sees all layers.
	/// </summary>
	public LayerMask raycastLayer = -1;
	public ScrollDirectionType scrollDirectionType;
	public float scrollAmountXMin = 0f;
	public float scrollAmountXMax = 10f;
	public float scrollAmountYMin = 0f;
	public float scrollAmountYMax = 10f;
	public float dragSpeed = 1f;
	public float scrollSpeedMax = 2000f;
	public float scrollSpeedMin = 1f;
	public float inertiaMultiplier = 1f;
	public float momentumMagnitudeMin = 0.5f;
	public float minStartDragPositionDelta = 0f;
	public float scrollVelocityDampMultiplier = 0.9f;
	public float scrollVelocityBrakeMultiplierWhenDragging = 0.8f;
	public float scrollVelocityBrakeMultiplierWhenOutOfBounds = 0.9f;
	public float targetPositionSmoothDampTime;
	public bool reverseDragDirection;
	public BoundsExceedingBehaviour boundsExceedingBehaviour = BoundsExceedingBehaviour.Bounce;
	public float bounciness = 8f;
	public bool canDrag = true;
	public bool updateManually;

	public bool isStartDragOnScrollArea { get; private set; }
	public bool isDragging { get; private set; }
	public Vector3 scrollAmount { get; private set; }
	public Vector3 scrollVelocity {
		get {
			return _scrollVelocity;
		}

		// Every assignment, including the *= steps, zeroes the off-axis component for single-axis
		// scrolling.
		private set {
			_scrollVelocity = value;

			if (scrollDirectionType == ScrollDirectionType.Horizontal) {
				_scrollVelocity.y = 0.0f;
			} else if (scrollDirectionType == ScrollDirectionType.Vertical) {
				_scrollVelocity.x = 0.0f;
			}
		}
	}

	public int dragDirectionSign {
		get {
			if (reverseDragDirection) {
				return -1;
			}
			return 1;
		}
	}
#endregion

#region Fields
	/// <summary>
	/// -1 means no finger is being tracked.
	/// </summary>
	private int dragFingerId = -1;
	private Vector3 initialScrollAmount = Vector3.zero;
	private Vector3 targetPositionSmoothDampVelocity = Vector3.zero;
	private Vector3 previousDragPosition;
	private float previousDragTime;
	private Vector3 dragPositionDelta;
	private Vector3 _scrollVelocity;
#endregion

#region Unity Lifecycle
	private void Awake() {
		if (scrollAreaCamera == null) {
			scrollAreaCamera = CameraHelper.FindCameraByTag(scrollAreaCameraTag, Camera.main);
		}

		if (target != null) {
			// Starting from the target's own x and y means the first UpdateTargetPosition leaves
			// it in place; Reset returns to this value.
			scrollAmount = new Vector3(target.position.x, target.position.y, 0.0f);
			initialScrollAmount = scrollAmount;
		}
	}

	private void OnDisable() {
		CancelDrag();
		Stop();
	}
#endregion

#region Public API
	public void Reset() {
		scrollAmount = initialScrollAmount;
		CancelDrag();
		Stop();
	}
#endregion

	private void Update() {
		if (updateManually == false) {
			UpdateScrolling();
		}
	}

#region Public API
	public void UpdateScrolling() {
		if (canDrag) {
			ProcessTouchScrolling();
		}

		// Worked frame: a speed of 100 damps to 90, and out of bounds it brakes again to 81; once
		// below scrollSpeedMin it drops to zero.
		scrollVelocity *= scrollVelocityDampMultiplier;

		if (IsOutOfScrollBounds()) {
			scrollVelocity *= scrollVelocityBrakeMultiplierWhenOutOfBounds;
		}

		if (scrollVelocity.magnitude < scrollSpeedMin) {
			scrollVelocity = Vector3.zero;
		}

		// While dragging, Dragging moves scrollAmount directly; velocity only carries the content
		// after release.
		if (!isDragging) {
			scrollAmount += scrollVelocity * Time.deltaTime;
		}

		switch (boundsExceedingBehaviour) {
			case BoundsExceedingBehaviour.Clamp:
				ClampScrollAmount();
				break;
			case BoundsExceedingBehaviour.Bounce:
				BounceBackScrollAmount();
				break;
			case BoundsExceedingBehaviour.Wrap:
				WrapScrollAmount();
				break;
		}

		UpdateTargetPosition();
	}

	public void Stop() {
		scrollVelocity = Vector3.zero;
	}

	/// <summary>
	/// These setters skip the bounds; the next UpdateScrolling applies them.
	/// </summary>
	public void SetScrollAmount(Vector3 scrollAmount) {
		this.scrollAmount = scrollAmount;
	}

	public void IncreaseScrollAmount(Vector3 amount) {
		scrollAmount += amount;
	}

	public void DecreaseScrollAmount(Vector3 amount) {
		scrollAmount -= amount;
	}

	public bool IsWithinScrollArea(Vector3 screenPosition) {
		var ray = scrollAreaCamera.ScreenPointToRay(screenPosition);
		RaycastHit hitInfo;

		// With this off, another collider on the mask in front of scrollArea makes the test fail,
		// since only the first hit is compared.
		if (raycastOnScrollAreaOnly) {
			// Ray the scroll area only
			return scrollArea.Raycast(ray, out hitInfo, Mathf.Infinity);
		}

		// Ray all scroll area with specified layers
		return Physics.Raycast(ray, out hitInfo, Mathf.Infinity, raycastLayer) && hitInfo.collider == scrollArea;
	}

	/// <summary>
	/// Tests both axes whatever scrollDirectionType is.
	/// </summary>
	public bool IsOutOfScrollBounds() {
		return scrollAmount.x < scrollAmountXMin || scrollAmount.x > scrollAmountXMax
			|| scrollAmount.y < scrollAmountYMin || scrollAmount.y > scrollAmountYMax;
	}
#endregion

#region Input Processing Functions
	private void StartDrag(Vector3 screenPosition) {
		isStartDragOnScrollArea = true;

		// Without a scrollArea every press counts as starting on the area.
		if (scrollArea != null) {
			isStartDragOnScrollArea = IsWithinScrollArea(screenPosition);
		}

		previousDragPosition = scrollAreaCamera.ScreenToWorldPoint(screenPosition);
		previousDragTime = Time.time;
	}

	private void Dragging(Vector3 screenPosition) {
		var worldPosition = scrollAreaCamera.ScreenToWorldPoint(screenPosition);
		dragPositionDelta = (worldPosition - previousDragPosition) * dragDirectionSign;

		if (scrollDirectionType == ScrollDirectionType.Horizontal) {
			dragPositionDelta.y = 0.0f;
		} else if (scrollDirectionType == ScrollDirectionType.Vertical) {
			dragPositionDelta.x = 0.0f;
		}

		if (!isDragging) {
			// The drag starts only once a frame's movement exceeds minStartDragPositionDelta;
			// until then each frame brakes the velocity, so a finger resting on coasting content
			// stops it.
			if (dragPositionDelta.sqrMagnitude > minStartDragPositionDelta * minStartDragPositionDelta) {
				isDragging = true;
			} else {
				scrollVelocity *= scrollVelocityBrakeMultiplierWhenDragging;
			}
		}

		if (isDragging) {
			scrollAmount += dragPositionDelta * dragSpeed;
		}

		previousDragPosition = worldPosition;
		previousDragTime = Time.time;
	}

	private void EndDrag(Vector3 screenPosition) {
		if (scrollDirectionType == ScrollDirectionType.Horizontal) {
			dragPositionDelta.y = 0.0f;
		} else if (scrollDirectionType == ScrollDirectionType.Vertical) {
			dragPositionDelta.x = 0.0f;
		}

		// Momentum is the last delta over the time since the previous drag sample: a delta of 0.5
		// after 0.02 seconds with inertiaMultiplier 1 gives 25 units per second.
		Vector3 momentum = (inertiaMultiplier * dragPositionDelta) / (Time.time - previousDragTime);

		// An axis released past its bounds gets no momentum, leaving bounce or clamp to bring it
		// back.
		if (scrollAmount.x < scrollAmountXMin || scrollAmount.x > scrollAmountXMax) {
			momentum.x = 0.0f;
		}

		if (scrollAmount.y < scrollAmountYMin || scrollAmount.y > scrollAmountYMax) {
			momentum.y = 0.0f;
		}

		if (momentum.sqrMagnitude > momentumMagnitudeMin * momentumMagnitudeMin) {
			// A flick against the current motion replaces the velocity, and one along it adds to
			// it. A zero velocity normalizes to zero, which gives a dot of 0 and takes the adding
			// path.
			if (Vector3.Dot(scrollVelocity.normalized, momentum.normalized) < 0) {
				scrollVelocity = momentum;
			} else {
				scrollVelocity += momentum;
			}
		}

		if (scrollVelocity.sqrMagnitude > scrollSpeedMax * scrollSpeedMax) {
			scrollVelocity = scrollVelocity.normalized * scrollSpeedMax;
		}

		if (DragEndedEvent != null) {
			// Listeners get the last frame's drag delta, not the momentum.
			DragEndedEvent(dragPositionDelta);
		}

		isStartDragOnScrollArea = false;
		isDragging = false;
		dragFingerId = -1;
	}

	public void CancelDrag() {
		isStartDragOnScrollArea = false;
		isDragging = false;
		dragFingerId = -1;
	}

	private void ProcessMouseScrolling() {
		if (Input.GetMouseButtonDown(0)) {
			StartDrag(Input.mousePosition);
		} else if (Input.GetMouseButton(0) && isStartDragOnScrollArea) {
			Dragging(Input.mousePosition);
		} else if (Input.GetMouseButtonUp(0) && isDragging) {
			EndDrag(Input.mousePosition);
		} else {
			CancelDrag();
		}
	}

	private void ProcessTouchScrolling() {
		// Exactly one touch drives scrolling; a second finger cancels the drag.
		if (Input.touchCount == 1) {
			var touch = Input.GetTouch(0);

			if (touch.phase == TouchPhase.Began) {
				dragFingerId = touch.fingerId;
				StartDrag(touch.position);
			} else if (touch.fingerId == dragFingerId && isStartDragOnScrollArea
				&& (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)) {
				Dragging(touch.position);
			} else if (touch.fingerId == dragFingerId && isDragging
				&& touch.phase == TouchPhase.Ended) {
				EndDrag(touch.position);
			} else {
				// Catches canceled touches, other fingers, and a release that never passed the
				// drag threshold, which ends with no momentum.
				CancelDrag();
			}
		} else {
			CancelDrag();
		}
	}
#endregion

#region Update Functions
	private void ClampScrollAmount() {
		Vector3 clampedScrollAmount = scrollAmount;
		clampedScrollAmount.x = Mathf.Clamp(scrollAmount.x, scrollAmountXMin, scrollAmountXMax);
		clampedScrollAmount.y = Mathf.Clamp(scrollAmount.y, scrollAmountYMin, scrollAmountYMax);
		scrollAmount = clampedScrollAmount;
	}

	private void BounceBackScrollAmount() {
		// No pull-back happens during a drag, so content can be dragged past its edge.
		if (isDragging) {
			return;
		}

		Vector3 bounceAmount = Vector3.zero;

		if (scrollAmount.x < scrollAmountXMin) {
			// The pull is proportional to the overshoot: x at -2 with min 0, bounciness 8 and a
			// 0.016 s frame moves 0.256 toward 0, slowing as it nears.
			bounceAmount.x = scrollAmountXMin - scrollAmount.x;
		} else if (scrollAmount.x > scrollAmountXMax) {
			bounceAmount.x = scrollAmountXMax - scrollAmount.x;
		}

		if (scrollAmount.y < scrollAmountYMin) {
			bounceAmount.y = scrollAmountYMin - scrollAmount.y;
		} else if (scrollAmount.y > scrollAmountYMax) {
			bounceAmount.y = scrollAmountYMax - scrollAmount.y;
		}

		scrollAmount += bounceAmount * bounciness * Time.deltaTime;
	}

	private void WrapScrollAmount() {
		Vector3 wrappedScrollAmount = scrollAmount;
		wrappedScrollAmount.x = MathHelper.Wrap(scrollAmount.x, scrollAmountXMin, scrollAmountXMax);
		wrappedScrollAmount.y = MathHelper.Wrap(scrollAmount.y, scrollAmountYMin, scrollAmountYMax);
		scrollAmount = wrappedScrollAmount;
	}
#endregion

#region Target Position Functions
	private void UpdateTargetPosition() {
		if (target == null) {
			return;
		}

		Vector3 targetPosition = target.position;

		// Only scrolled axes are copied; the other axis and z keep the target's current values.
		if (scrollDirectionType == ScrollDirectionType.Horizontal || scrollDirectionType == ScrollDirectionType.Both) {
			targetPosition.x = scrollAmount.x;
		}

		if (scrollDirectionType == ScrollDirectionType.Vertical || scrollDirectionType == ScrollDirectionType.Both) {
			targetPosition.y = scrollAmount.y;
		}

		if (targetPositionSmoothDampTime > 0.0f) {
			// targetPositionSmoothDampVelocity carries SmoothDamp's velocity between frames.
			target.position = Vector3.SmoothDamp(
				target.position,
				targetPosition,
				ref targetPositionSmoothDampVelocity,
				targetPositionSmoothDampTime);
		} else {
			target.position = targetPosition;
		}
	}
#endregion
}
