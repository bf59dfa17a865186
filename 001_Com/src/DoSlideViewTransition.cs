/*
 * Moves a transform's local position with DOTween relative to the position captured in Initialize.
 * Ready places it at that position plus viewReadyPositionOffset and slides it back; close slides
 * it from that position by viewClosedPositionOffset.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class DoSlideViewTransition : DoTweenViewTransition
{
	public Transform	target;
	public Vector3		viewReadyPositionOffset;
	public Vector3		viewClosedPositionOffset;

	private Vector3		initialViewPosition;

	public override void Initialize (ViewController viewController)
	{
		base.Initialize(viewController);
		// Without an assigned target, the controller's view transform is moved.
		if(target == null)
		{
			target = viewController.view;
		}

		initialViewPosition = target.localPosition;
	}

	public override IEnumerator TransitioningViewReady ()
	{
		isTransitioning = true;

		// E.g. a captured position of (0,0,0) with a ready offset of (-10,0,0) starts the view 10
		// units to the left and slides it in to the origin.
		target.localPosition = initialViewPosition + viewReadyPositionOffset;
		Vector3 targetViewPosition = initialViewPosition;
		
		Tween tween = target.DOLocalMove (targetViewPosition, transitionReadyDuration)
			.SetEase(transitionReadyEaseType)
			.SetUpdate(updateType,isIndependentUpdate);
		yield return tween.WaitForCompletion ();

		isTransitioning = false;
	}

	public override IEnumerator TransitioningViewClosed ()
	{
		isTransitioning = true;

		target.localPosition = initialViewPosition;
		Vector3 targetViewPosition = initialViewPosition + viewClosedPositionOffset;

		Tween tween = target.DOLocalMove (targetViewPosition, transitionClosedDuration)
			.SetEase(transitionClosedEaseType)
			.SetUpdate(updateType,isIndependentUpdate);		
		yield return tween.WaitForCompletion ();

		isTransitioning = false;
	}
}
