/*
 * Drives the player's Animator from gameplay code using cached hashes of state names and bool
 * parameter names. Start and End pairs set and clear matching flags, some after cross-fading into
 * a state, and push and pull clear each other. Pick-up switches the carry layer's weight on, while
 * drop, throw and cancel switch it off. The Raise methods forward to C# events for pick-up, drop
 * and throw completion and the throw release point; nothing in this class calls them itself.
 */
using UnityEngine;

public class PlayerAnimatorController : MonoBehaviour
{
    /// <summary>
    /// Index in the Animator's layer list; layer 0 is the base. Its weight is 1 while carrying and
    /// 0 otherwise.
    /// </summary>
    protected const int CarryObjectLayer = 1;

    public Animator animator;

    /// <summary>
    /// Hashed once per instance so the Animator calls skip string lookups; each must match a state
    /// name in the controller exactly.
    /// </summary>
    protected readonly int AnimState_Run = Animator.StringToHash("Run");
    protected readonly int AnimState_Jumping = Animator.StringToHash("Jumping");
    protected readonly int AnimState_Hurt = Animator.StringToHash("Hurt");
    protected readonly int AnimState_Dash = Animator.StringToHash("Dash");
    protected readonly int AnimState_PickUp = Animator.StringToHash("PickUp");
    protected readonly int AnimState_Drop = Animator.StringToHash("Drop");
    protected readonly int AnimState_Throw = Animator.StringToHash("Throw");
    protected readonly int AnimState_Landed = Animator.StringToHash("Landed");
    protected readonly int AnimState_BeingCarried = Animator.StringToHash("BeingCarried");
    protected readonly int AnimState_BeingDropped = Animator.StringToHash("BeingDropped");
    protected readonly int AnimState_BeingThrown = Animator.StringToHash("BeingThrown");

    /// <summary>
    /// Bool parameter names, which must match the controller's parameters including case.
    /// </summary>
    protected readonly int AnimParam_IsGrounded = Animator.StringToHash("isGrounded");
    protected readonly int AnimParam_Running = Animator.StringToHash("running");
    protected readonly int AnimParam_Falling = Animator.StringToHash("falling");
    protected readonly int AnimParam_Hurting = Animator.StringToHash("hurting");
    protected readonly int AnimParam_Dashing = Animator.StringToHash("dashing");
    protected readonly int AnimParam_Pushing = Animator.StringToHash("pushing");
    protected readonly int AnimParam_Pulling = Animator.StringToHash("pulling");
    protected readonly int AnimParam_Carrying = Animator.StringToHash("carrying");

    #region Events

    public event System.Action PickUpAnimationCompletedEvent;
    public event System.Action DropAnimationCompletedEvent;
    public event System.Action ThrowAnimationCompletedEvent;
    public event System.Action ThrowOutAnimationEvent; // Called in the middle of the throw animation

    #endregion

    #region Public Methods

    /// <summary>
    /// Clears every bool except isGrounded and leaves the carry layer weight unchanged.
    /// </summary>
    public virtual void ResetParameters()
    {
        animator.SetBool(AnimParam_Running, false);
        animator.SetBool(AnimParam_Falling, false);
        animator.SetBool(AnimParam_Hurting, false);
        animator.SetBool(AnimParam_Dashing, false);
        animator.SetBool(AnimParam_Pushing, false);
        animator.SetBool(AnimParam_Pulling, false);
        animator.SetBool(AnimParam_Carrying, false);
    }

    public void UpdateRun(bool isRunning)
    {
        animator.SetBool(AnimParam_Running, isRunning);
    }

    public void UpdateFalling(bool isFalling)
    {
        animator.SetBool(AnimParam_Falling, isFalling);
    }

    public void UpdateGrounded(bool isGrounded)
    {
        animator.SetBool(AnimParam_IsGrounded, isGrounded);
    }

    public void Jump()
    {
        // CrossFade takes a duration normalized to the state's length, so 0.05 is five percent of
        // it.
        animator.CrossFade(AnimState_Jumping, 0.05f);
    }

    public void Landed(bool hasMovementInput)
    {
        // With movement input the landing blends straight into Run; otherwise it goes to Landed,
        // both with a slower 0.2 fade.
        if (hasMovementInput)
        {
            animator.CrossFade(AnimState_Run, 0.2f);
        }
        else
        {
            animator.CrossFade(AnimState_Landed, 0.2f);
        }
    }

    public void StartHurt()
    {
        animator.CrossFade(AnimState_Hurt, 0.05f);
        // EndHurt only clears this flag and leaves leaving the state to the Animator's
        // transitions.
        animator.SetBool(AnimParam_Hurting, true);
    }

    public void EndHurt()
    {
        animator.SetBool(AnimParam_Hurting, false);
    }

    public void StartDash()
    {
        animator.CrossFade(AnimState_Dash, 0.05f);
        animator.SetBool(AnimParam_Dashing, true);
    }

    public void EndDash()
    {
        animator.SetBool(AnimParam_Dashing, false);
    }

    public void StartHover()
    {
        // Reuses the jump state with a slower fade; EndHover below changes nothing.
        animator.CrossFade(AnimState_Jumping, 0.1f); // Uses the jumping animation
    }

    public void EndHover()
    {
    }

    public void StartPush()
    {
        animator.SetBool(AnimParam_Pushing, true);
        // Setting one clears the other, so these calls never leave pushing and pulling both true.
        animator.SetBool(AnimParam_Pulling, false);
    }

    public void EndPush()
    {
        animator.SetBool(AnimParam_Pushing, false);
    }

    public void StartPull()
    {
        animator.SetBool(AnimParam_Pulling, true);
        animator.SetBool(AnimParam_Pushing, false);
    }

    public void EndPull()
    {
        animator.SetBool(AnimParam_Pulling, false);
    }

    public void BeginPickUp()
    {
        // Play switches at once with no blend, unlike the cross-fades above; carrying and the
        // carry layer weight are turned on together.
        animator.Play(AnimState_PickUp);
        animator.SetBool(AnimParam_Carrying, true);
        animator.SetLayerWeight(CarryObjectLayer, 1f);
    }

    public void BeginDrop()
    {
        // Drop and throw both turn off carrying and the carry layer as they start their state.
        animator.Play(AnimState_Drop);
        animator.SetBool(AnimParam_Carrying, false);
        animator.SetLayerWeight(CarryObjectLayer, 0f);
    }

    public void BeginThrow()
    {
        animator.Play(AnimState_Throw);
        animator.SetBool(AnimParam_Carrying, false);
        animator.SetLayerWeight(CarryObjectLayer, 0f);
    }

    public void CancelCarrying()
    {
        // Clears carrying without playing a drop or throw state.
        animator.SetBool(AnimParam_Carrying, false);
        animator.SetLayerWeight(CarryObjectLayer, 0f);
    }

    // Animations for being carried
    public void BeingCarried()
    {
        animator.CrossFade(AnimState_BeingCarried, 0.1f);
    }

    public void BeingDropped()
    {
        animator.CrossFade(AnimState_BeingDropped, 0.1f);
    }

    public void BeingThrown()
    {
        animator.CrossFade(AnimState_BeingThrown, 0.1f);
    }

    // Animation completion callbacks

    public void RaisePickUpAnimationCompletedEvent()
    {
        // The null check avoids invoking an event with no subscribers, which would throw a
        // NullReferenceException.
        if (PickUpAnimationCompletedEvent != null)
        {
            PickUpAnimationCompletedEvent();
        }
    }

    public void RaiseDropAnimationCompletedEvent()
    {
        if (DropAnimationCompletedEvent != null)
        {
            DropAnimationCompletedEvent();
        }
    }

    public void RaiseThrowAnimationCompletedEvent()
    {
        if (ThrowAnimationCompletedEvent != null)
        {
            ThrowAnimationCompletedEvent();
        }
    }

    // Animation events

    public void RaiseThrowOutAnimationEvent()
    {
        // Raised partway through the throw animation, separate from the throw completion event.
        if (ThrowOutAnimationEvent != null)
        {
            ThrowOutAnimationEvent();
        }
    }

    #endregion
}
