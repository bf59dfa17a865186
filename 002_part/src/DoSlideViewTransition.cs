/*
 * Slides a Transform into and out of view with DOTween by moving its local position relative to
 * where it sat at Initialize. When no target is assigned, it falls back to the controller's view.
 * Reset places the target at rest plus viewReadyPositionOffset, the ready tween moves it back to
 * rest, and the closed tween moves it to rest plus viewClosedPositionOffset.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DoSlideViewTransition : DoTweenViewTransition
{
    public Transform target;
    public Vector3 viewReadyPositionOffset;
    public Vector3 viewClosedPositionOffset;

    private Tween tween;
    
    private Vector3 initialViewPosition;

    public override void Initialize(ViewController viewController)
    {
        base.Initialize(viewController);

        if (target == null)
            target = viewController.view;

        initialViewPosition = target.localPosition;
    }

    protected override void ResetTransition()
    {
        base.ResetTransition();

        // Example: a rest position of (0, 0, 0) with a ready offset of (-10, 0, 0) starts the view
        // ten local units to the left, and the ready tween slides it right to rest.
        target.localPosition = initialViewPosition + viewReadyPositionOffset;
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

        Vector3 targetViewPosition = initialViewPosition;

        tween = target.DOLocalMove(targetViewPosition, transitionReadyDuration)
                        .SetEase(transitionReadyEaseType)
                        .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        isTransitioning = false;
    }

    public override IEnumerator TransitioningViewClosed()
    {
        isTransitioning = true;

        Vector3 targetViewPosition = initialViewPosition + viewClosedPositionOffset;

        tween = target.DOLocalMove(targetViewPosition, transitionClosedDuration)
                        .SetEase(transitionClosedEaseType)
                        .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        shouldResetTransitionBeforeReady = true;

        isTransitioning = false;
    }
}
