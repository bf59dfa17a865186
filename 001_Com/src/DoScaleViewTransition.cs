/*
 * Scales a transform with DOTween between the local scale captured in Initialize and
 * viewClosedScale. Ready jumps to viewClosedScale and grows to the captured scale; close jumps to
 * the captured scale and shrinks to viewClosedScale.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DoScaleViewTransition : DoTweenViewTransition
{
	public Transform	target;

	private Vector3		initialViewScale;
	/// <summary>
	/// Zero by default, so the view grows from nothing and shrinks to nothing unless this is set.
	/// </summary>
	public Vector3		viewClosedScale = Vector3.zero;

	public override void Initialize (ViewController viewController)
	{
		base.Initialize (viewController);
		
		// Without an assigned target, the controller's view transform is scaled.
		if(target == null)
		{
			target = viewController.view;
		}

		initialViewScale = target.localScale;
	}

	public override IEnumerator TransitioningViewReady ()
	{
		isTransitioning = true;

		target.localScale = viewClosedScale;
		Vector3 targetViewScale = initialViewScale;

		Tween tween = target.DOScale (targetViewScale, transitionReadyDuration)
			.SetEase(transitionReadyEaseType)
			.SetUpdate(updateType,isIndependentUpdate);
		yield return tween.WaitForCompletion ();

		isTransitioning = false;
	}

	public override IEnumerator TransitioningViewClosed ()
	{
		isTransitioning = true;

		target.localScale = initialViewScale;
		Vector3 targetViewScale = viewClosedScale;

		Tween tween = target.DOScale (targetViewScale, transitionClosedDuration)
			.SetEase(transitionClosedEaseType)
			.SetUpdate(updateType,isIndependentUpdate);
		yield return tween.WaitForCompletion ();
		
		isTransitioning = false;
	}
}
