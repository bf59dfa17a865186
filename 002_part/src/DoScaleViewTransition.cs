/*
 * Scales a Transform in and out of view with DOTween. Unlike the offset-based transitions, the
 * ready and closed scales are absolute values. Reset snaps the target to viewReadyScale, the ready
 * tween returns it to the scale recorded in Initialize, and the closed tween takes it to
 * viewClosedScale. With the zero defaults, the view grows from nothing and shrinks to nothing.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DoScaleViewTransition : DoTweenViewTransition
{
    public Transform target;
    public Vector3 viewReadyScale = Vector3.zero;
    public Vector3 viewClosedScale = Vector3.zero;

    private Tween tween;

    private Vector3 initialViewScale;

    public override void Initialize(ViewController viewController)
    {
        base.Initialize(viewController);

        if (target == null)
            target = viewController.view;

        // This is recorded after the fallback to the view, so it is the animated target's own rest
        // scale and the end point of every ready tween.
        initialViewScale = target.localScale;
    }

    protected override void ResetTransition()
    {
        base.ResetTransition();

        target.localScale = viewReadyScale;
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

        tween = target.DOScale(initialViewScale, transitionReadyDuration)
                        .SetEase(transitionReadyEaseType)
                        .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        isTransitioning = false;
    }

    public override IEnumerator TransitioningViewClosed()
    {
        isTransitioning = true;

        tween = target.DOScale(viewClosedScale, transitionClosedDuration)
                        .SetEase(transitionClosedEaseType)
                        .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        shouldResetTransitionBeforeReady = true;

        isTransitioning = false;
    }
}
