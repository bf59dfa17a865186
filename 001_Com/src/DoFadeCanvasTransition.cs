/*
 * Fades a CanvasGroup with DOTween, from alpha 0 to 1 on ready and from the current alpha to 0 on
 * close, using the inherited duration, ease and update settings.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DoFadeCanvasTransition : DoTweenViewTransition 
{
	public CanvasGroup			fadeTarget;

	public override void Initialize (ViewController viewController)
	{
		base.Initialize (viewController);
	}

	public override IEnumerator TransitioningViewReady ()
	{
		isTransitioning = true;
		// Resetting to 0 first makes the ready fade run its full range even if the group was
		// already visible.
		fadeTarget.alpha = 0;
		Tween tween = fadeTarget.DOFade (1, transitionReadyDuration)
			.SetEase (transitionReadyEaseType)
			.SetUpdate(updateType,isIndependentUpdate);
	
		yield return tween.WaitForCompletion ();
		isTransitioning = false;
	}

	public override IEnumerator TransitioningViewClosed ()
	{
		isTransitioning = true;
		Tween tween = fadeTarget.DOFade (0, transitionClosedDuration)
			.SetEase(transitionClosedEaseType)
			.SetUpdate(updateType,isIndependentUpdate);
		
		yield return tween.WaitForCompletion ();
		isTransitioning = false;
	}
}
