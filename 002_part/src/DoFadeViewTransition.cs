/*
 * Fades a UI Image in and out by tweening its whole color with DOTween. The color read in
 * Initialize is the fade-in target, so the image's original alpha is restored rather than forced
 * to 1. Fading out keeps the current RGB and takes only alpha to 0. Both coroutines share one
 * tween field, which StopTransition kills.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class DoFadeViewTransition : DoTweenViewTransition
{
    public Image fadeTarget;
    
    private Color initialTargetColor;

    private Tween tween;
    
    public override void Initialize(ViewController viewController)
    {
        base.Initialize(viewController);

        // This must run before any fade, since the ready tween animates toward this stored color.
        initialTargetColor = fadeTarget.color;
    }

    protected override void ResetTransition()
    {
        base.ResetTransition();

        Color transparentColor = fadeTarget.color;
        transparentColor.a = 0f;
        fadeTarget.color = transparentColor;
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

        tween = DOTween.To(() => fadeTarget.color,
                            x => fadeTarget.color = x,
                            initialTargetColor,
                            transitionReadyDuration)
                            .SetEase(transitionReadyEaseType)
                            .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        isTransitioning = false;
    }

    public override IEnumerator TransitioningViewClosed()
    {
        isTransitioning = true;

        // Example: a color of (1, 0.5, 0, 0.8) fades to (1, 0.5, 0, 0).
        Color targetColor = fadeTarget.color;
        targetColor.a = 0f;

        tween = DOTween.To(() => fadeTarget.color,
                            x => fadeTarget.color = x, 
                            targetColor,
                            transitionClosedDuration)
                            .SetEase(transitionClosedEaseType)
                            .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        shouldResetTransitionBeforeReady = true;

        isTransitioning = false;
    }
}
