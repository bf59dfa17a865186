/*
 * Turns mouse or touch presses that land on this object's collider into down, held-down and up
 * events. Each Update resets buttonState to Normal. It then reads the mouse, unless
 * alwaysUseMouseInput is off on iPhone or Android, where it follows touches instead. Both paths
 * hit-test through IsInputPositionWithinButtonBounds, which casts a ray from renderCamera through
 * the screen point, and raise events through InvokeButtonEvent. isDownOnButton and, for touch,
 * firstTouchId carry a press across frames; Reset clears them and runs whenever the component is
 * disabled.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ColliderButton : MonoBehaviour
{
    /// <summary>
    /// Stored in firstTouchId while no finger is being tracked.
    /// </summary>
    public const int NullTouchId = -1;

    /// <summary>
    /// Left unset, Awake fills it from the object tagged renderCameraTag.
    /// </summary>
    public Camera renderCamera;
    public string renderCameraTag = "MainCamera";
    public bool alwaysUseMouseInput = true;
    /// <summary>
    /// True tests the ray against this collider alone, so colliders in front of it never block a
    /// press; false casts into the scene on raycastLayer and needs this collider to be the nearest
    /// hit.
    /// </summary>
    public bool raycastOnAttachedColliderOnly = false;
    /// <summary>
    /// When true, held-down and up events need the press to have started on the button; when false,
    /// a press begun elsewhere and dragged onto it also raises them.
    /// </summary>
    public bool mustFirstClickDown = true;
    public LayerMask raycastLayer = -1;

    public event ButtonEventHandler ButtonDownEvent;
    public event ButtonEventHandler ButtonUpEvent;
    public event ButtonEventHandler ButtonHeldDownEvent;
    /// <summary>
    /// fingerId of the touch that began while none was tracked; only that finger drives the button
    /// until it ends or is canceled.
    /// </summary>
    private int firstTouchId = NullTouchId;
    private bool isDownOnButton = false;

    public Collider attachedCollider { get; protected set; }
    public ButtonState buttonState { get; protected set; }

    public delegate void ButtonEventHandler(ColliderButton sender);

    protected virtual void Awake()
    {
        attachedCollider = gameObject.GetComponent<Collider>();

        if (renderCamera == null)
        {
            GameObject renderCameraObject = GameObject.FindWithTag(renderCameraTag);

            // The tagged object must exist and carry a Camera; otherwise renderCamera stays null
            // and only an error is logged.
            if (renderCameraObject == null || renderCameraObject.GetComponent<Camera>() == null)
            {
                Debug.LogError("Please specify a Render Camera for the ColliderButton");
            }
            else
            {
                renderCamera = renderCameraObject.GetComponent<Camera>();
            }
        }

        buttonState = ButtonState.Normal;
    }

    protected virtual void Update()
    {
        if (alwaysUseMouseInput == false &&
            (Application.platform == RuntimePlatform.IPhonePlayer ||
             Application.platform == RuntimePlatform.Android))
        {
            UpdateTouchInput();
        }
        else // Assume user is using a mouse and ignore touch input.
        {
            UpdateMouseInput();
        }
    }

    protected virtual void OnDisable()
    {
        // Clearing here means a press in progress when the object is disabled is not resumed after
        // it is enabled again.
        Reset();
    }

    public virtual void Reset()
    {
        buttonState = ButtonState.Normal;
        firstTouchId = NullTouchId;
        isDownOnButton = false;
    }

    protected virtual void InvokeButtonEvent()
    {
        switch (buttonState)
        {
            case ButtonState.Down:
            {
                if (ButtonDownEvent != null)
                {
                    ButtonDownEvent(this);
                }
            } break;

            case ButtonState.Up:
            {
                if (ButtonUpEvent != null)
                {
                    ButtonUpEvent(this);
                }
            } break;

            case ButtonState.HeldDown:
            {
                if (ButtonHeldDownEvent != null)
                {
                    ButtonHeldDownEvent(this);
                }
            } break;

            default:
            {
             Debug.LogError(buttonState + " @ " + Time.time);
             return;
            }
        }
    }

    private void UpdateMouseInput()
    {
        buttonState = ButtonState.Normal;

        // The press frame is checked first because GetMouseButton is also true on that frame; this
        // way the press raises only Down, and HeldDown starts on the next frame.
        if (Input.GetMouseButtonDown(0))
        {
            if (IsInputPositionWithinButtonBounds(Input.mousePosition))
            {
                buttonState = ButtonState.Down;
                InvokeButtonEvent();
                isDownOnButton = true;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (mustFirstClickDown == false || isDownOnButton)
            {
                if (IsInputPositionWithinButtonBounds(Input.mousePosition))
                {
                    buttonState = ButtonState.HeldDown;
                    InvokeButtonEvent();
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (mustFirstClickDown == false || isDownOnButton)
            {
                if (IsInputPositionWithinButtonBounds(Input.mousePosition))
                {
                    buttonState = ButtonState.Up;
                    InvokeButtonEvent();
                }
            }
            // Cleared whether or not the release was over the button, so a press dragged off the
            // button and released elsewhere raises Down and some HeldDown events but no Up.
            isDownOnButton = false;
        }
        else
        {
            isDownOnButton = false;
        }
    }

    private void UpdateTouchInput()
    {
        buttonState = ButtonState.Normal;

        if (Input.touchCount <= 0)
        {
            isDownOnButton = false;
            return;
        }

        foreach (Touch t in Input.touches)
        {
            // A Began touch claims tracking even when it misses the button, so other fingers are
            // ignored until this one ends or is canceled.
            if (firstTouchId == NullTouchId)
            {
                if (t.phase == TouchPhase.Began)
                {
                    firstTouchId = t.fingerId;
                    if (IsInputPositionWithinButtonBounds(t.position))
                    {
                        buttonState = ButtonState.Down;
                        InvokeButtonEvent();
                        isDownOnButton = true;
                    }
                }
            }
            else if (firstTouchId == t.fingerId)
            {
                if ((t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) &&
                    (mustFirstClickDown == false || isDownOnButton))
                {
                    if (IsInputPositionWithinButtonBounds(t.position))
                    {
                        buttonState = ButtonState.HeldDown;
                        InvokeButtonEvent();
                    }
                }
                else if (t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended)
                {
                    // Tracking is released on both phases, but only Ended raises Up; a canceled
                    // touch raises nothing.
                    firstTouchId = NullTouchId;

                    if (t.phase == TouchPhase.Ended)
                    {
                        if (mustFirstClickDown == false || isDownOnButton)
                        {
                            if (IsInputPositionWithinButtonBounds(t.position))
                            {
                                buttonState = ButtonState.Up;
                                InvokeButtonEvent();
                            }
                        }
                    }
                    isDownOnButton = false;
                }
            }
        }
    }

    private bool IsInputPositionWithinButtonBounds(Vector2 inputPositionOnScreen)
    {
        Ray pickingRay = renderCamera.ScreenPointToRay(inputPositionOnScreen);
        RaycastHit hit;

        if (raycastOnAttachedColliderOnly == true)
        {
            return attachedCollider.Raycast(pickingRay, out hit, Mathf.Infinity);
        }
        else
        {
            // Physics.Raycast reports the nearest hit only, so another collider on raycastLayer in
            // front of this one blocks the press.
            return (Physics.Raycast(pickingRay, out hit, Mathf.Infinity, raycastLayer) && hit.collider == attachedCollider);
        }
    }
}
