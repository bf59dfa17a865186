/*
 * Fades a CanvasGroup in and out with DOTween: the ready coroutine raises alpha to 1 and the
 * closed coroutine lowers it to 0. Each coroutine yields until its tween completes before clearing
 * isTransitioning. One tween field holds whichever fade ran last, so StopTransition can kill it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DoFadeCanvasTransition : DoTweenViewTransition {

    public CanvasGroup fadeTarget;

    private Tween tween;

    public override void Initialize(ViewController viewController)
    {
        base.Initialize(viewController);
    }

    protected override void ResetTransition()
    {
        base.ResetTransition();

        // Fully transparent is where the ready fade starts.
        fadeTarget.alpha = 0f;
    }

    public override void StopTransition()
    {
        base.StopTransition();

        // Kill(false) halts the fade at its current alpha, and the null check covers a stop before
        // any fade has started.
        if (tween != null) tween.Kill(false);
    }

    public override IEnumerator TransitioningViewReady()
    {
        isTransitioning = true;

        ResetTransitionBeforeReady();

        tween = fadeTarget.DOFade(1f, transitionReadyDuration)
                            .SetEase(transitionReadyEaseType)
                            .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        isTransitioning = false;
    }

    public override IEnumerator TransitioningViewClosed()
    {
        isTransitioning = true;

        tween = fadeTarget.DOFade(0f, transitionClosedDuration)
                            .SetEase(transitionClosedEaseType)
                            .SetUpdate(updateType, isIndependentUpdate);
        yield return tween.WaitForCompletion();

        shouldResetTransitionBeforeReady = true;

        isTransitioning = false;
    }
}
