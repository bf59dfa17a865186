/*
 * Rotates a Transform into and out of view with DOTween, using angle offsets relative to its rest
 * rotation. Initialize falls back to the controller's view when no target is set and records its
 * local Euler angles as the rest pose. Reset turns the target to rest plus the ready offset, the
 * ready tween turns it back to rest, and the closed tween turns it to rest plus the closed offset.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DoRotateViewTransition : DoTweenViewTransition
{
    public Transform target;
    public Vector3 viewReadyAnglesOffset;
    public Vector3 viewClosedAnglesOffset;
    
    private Tween tween;

    private Vector3 initialViewAngles;

    public override void Initialize(ViewController viewController)
    {
        base.Initialize(viewController);

        if (target == null)
            target = viewController.view;

        // This is read after the fallback, so the rest pose belongs to whichever Transform is
        // animated.
        initialViewAngles = target.localEulerAngles;
    }

    protected override void ResetTransition()
    {
        base.ResetTransition();

        // Example: a rest pose of (0, 0, 0) with a ready offset of (0, 90, 0) starts the view
        // turned 90 degrees about Y before it rotates back.
        target.localEulerAngles = initialViewAngles + viewReadyAnglesOffset;
    }

    public override void StopTransition()
    {
        base.StopTransition();

        if (tween != null) tween.Kill(false);
    }

    public override IEnumerator TransitioningViewReady()
    {
        isTransitioning = true;

        ResetTransitionBeforeReady();

        Vector3 targetViewAngles = initialViewAngles;

        tween = target.DOLocalRotate(targetViewAngles, transitionReadyDuration)
                        .SetEase(transitionReadyEaseType)
                        .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        isTransitioning = false;
    }

    public override IEnumerator TransitioningViewClosed()
    {
        isTransitioning = true;

        Vector3 targetViewAngles = initialViewAngles + viewClosedAnglesOffset;

        tween = target.DOLocalRotate(targetViewAngles, transitionClosedDuration)
                        .SetEase(transitionClosedEaseType)
                        .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        shouldResetTransitionBeforeReady = true;

        isTransitioning = false;
    }
}
