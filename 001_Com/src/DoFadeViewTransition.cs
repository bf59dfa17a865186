/*
 * Fades an Image's alpha with DOTween. Initialize records the Image's color. The ready transition
 * makes the current color fully transparent and tweens back to that recorded color, while closing
 * tweens the current color to a copy with alpha 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DoFadeViewTransition : DoTweenViewTransition
{
	public Image				fadeTarget;

	private Color					initialTargetColor;

	public override void Initialize (ViewController viewController)
	{
		base.Initialize (viewController);
		// Must run before either transition; the ready fade ends at this color, so an Image
		// starting at alpha 0.5 returns to 0.5.
		initialTargetColor = fadeTarget.color;
	}

	public override IEnumerator TransitioningViewReady ()
	{
		isTransitioning = true;
		Color targetColor = fadeTarget.color;
		targetColor.a = 0;
		fadeTarget.color = targetColor;
		Tween tween = DOTween.To (() => fadeTarget.color, x => fadeTarget.color = x, initialTargetColor, transitionReadyDuration).SetEase (transitionReadyEaseType).SetUpdate (updateType, isIndependentUpdate);
		yield return tween.WaitForCompletion ();
		isTransitioning = false;
	}

	public override IEnumerator TransitioningViewClosed ()
	{
		isTransitioning = true;
		Color targetColor = fadeTarget.color;
		targetColor.a = 0;
		Tween tween = DOTween.To (() => fadeTarget.color, x => fadeTarget.color = x, targetColor, transitionClosedDuration).SetEase (transitionClosedEaseType).SetUpdate (updateType, isIndependentUpdate);
		yield return tween.WaitForCompletion ();
		isTransitioning = false;
	}
}
