/*
 * Drives a horizontal slider built from colliders. A mouse press whose ray first hits the thumb or
 * the bar starts a drag, and while the button is held the cursor's world X becomes a ratio across
 * the bar's bounds. Every write to the ratio clamps it and moves the thumb and the optional
 * progress bar. Drag start, each drag frame and drag end are raised as events.
 */
using System;
using UnityEngine;

public class SliderControl : MonoBehaviour
{
    public event Action<SliderControl> SliderDragStartedEvent;
    public event Action<SliderControl> SliderDraggingEvent;
    public event Action<SliderControl> SliderDragEndedEvent;

    public string renderCameraTag = "MainCamera";
    public Camera renderCamera;

    public Collider sliderThumb;
    public Collider sliderBar;
    public Transform progressBar;

    public float valueMin;
    public float valueMax = 1f;

    public bool canDrag = true;

    private float _progressRatio;

    private bool isDragging = false;

    public float progressRatio {
        get {
            return _progressRatio;
        }

        set {
            // Clamping means a cursor past either end of the bar pins the ratio at 0 or 1.
            _progressRatio = Mathf.Clamp01(value);

            UpdateProgressDisplay();
        }
    }

    public float selectedValue {
        get {
            // The ratio maps linearly onto the value range: with valueMin 10 and valueMax 20, a
            // ratio of 0.25 gives 12.5.
            return valueMin + (valueMax - valueMin) * progressRatio;
        }

        set {
            // This is the inverse of the getter and is clamped through progressRatio, so 25 in a
            // range of 10 to 20 gives 1.5, which is stored as 1.
            progressRatio = (value - valueMin) / (valueMax - valueMin);
        }
    }

    private float sliderBarLeftEdge {
        get {
            return sliderBar.bounds.min.x;
        }
    }

    private float sliderBarWidth {
        get {
            return sliderBar.bounds.size.x;
        }
    }

    private void Awake()
    {
        if (renderCamera == null) {

            // This lookup runs only when no camera is assigned; if no tagged object with a Camera
            // exists, it logs an error and renderCamera stays null.
            GameObject renderCameraGO = GameObject.FindWithTag(renderCameraTag);

            if (renderCameraGO == null || renderCameraGO.GetComponent<Camera>() == null)
                Debug.LogError("Please specify a Render Camera for the ColliderButton");

            else
                renderCamera = renderCameraGO.GetComponent<Camera>();
        }
    }

    private void Start()
    {
        UpdateProgressDisplay();
    }

    private void Update()
    {
        ProcessSliderInput();
    }

    public void Initialize(float progressRatio)
    {
        this.progressRatio = progressRatio;
    }

    private void ProcessSliderInput()
    {
        if (canDrag) {

            if (Input.GetMouseButtonDown(0)) {

                RaycastHit result;
                Ray mouseRay = renderCamera.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(mouseRay, out result, Mathf.Infinity)) {

                    if (result.collider == sliderThumb
                        || result.collider == sliderBar) {

                        isDragging = true;

                        if (SliderDragStartedEvent != null)
                            SliderDragStartedEvent(this);
                    }
                }
            }

            if (isDragging) {

                if (Input.GetMouseButton(0)) {

                    Vector3 cursorPositionInWorldSpace = Input.mousePosition;
                    // For a camera on the negative Z side looking along +Z, a depth of minus its z
                    // places the converted point on the world plane z=0.
                    cursorPositionInWorldSpace.z = -renderCamera.transform.position.z;
                    cursorPositionInWorldSpace = renderCamera.ScreenToWorldPoint(cursorPositionInWorldSpace);

                    // Example: a bar starting at x=-2 with width 4 and a cursor at x=1 gives (1 +
                    // 2) / 4 = 0.75.
                    progressRatio = (cursorPositionInWorldSpace.x - sliderBarLeftEdge) / sliderBarWidth;

                    if (SliderDraggingEvent != null)
                        SliderDraggingEvent(this);
                }

                // On the release frame GetMouseButton is already false, so only the end event
                // fires.
                if (Input.GetMouseButtonUp(0)) {

                    isDragging = false;

                    if (SliderDragEndedEvent != null)
                        SliderDragEndedEvent(this);
                }
            }
        }
    }

    public void UpdateProgressDisplay()
    {
        Vector3 sliderThumbPosition = sliderThumb.transform.position;
        sliderThumbPosition.x = sliderBarLeftEdge + sliderBarWidth * progressRatio;
        sliderThumb.transform.position = sliderThumbPosition;

        // Optional progress bar
        if (progressBar != null) {

            Vector3 progressBarScale = progressBar.localScale;
            progressBarScale.x = progressRatio;
            progressBar.localScale = progressBarScale;
        }
    }
}
